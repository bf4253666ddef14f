using System;

/// <summary>
/// Forwards record changes to a view model without keeping it alive, and removes itself once
/// the view model has been collected.
/// </summary>
public class WeakRecordHandler<T> where T : class
{
    readonly WeakReference<T> target;
    readonly Action<T> onChange;

    public WeakRecordHandler(T vm, Action<T> _onChange)
    {
        target = new WeakReference<T>(vm);
        onChange = _onChange;
    }

    public void Invoke()
    {
        T vm;
        if (!target.TryGetTarget(out vm))
        {
            RecordManager.Inst.onRecordChange -= Invoke;
            return;
        }
        onChange(vm);
    }
}
