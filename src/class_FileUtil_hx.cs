using System.IO;

/// <summary>
/// Plain file checks on the device's data folder.
/// </summary>
public class class_FileUtil_hx
{
    public static bool func_Exist_hx(string path)
    {
        return File.Exists(path);
    }

    /// <summary>Makes the file, empty, unless it is already there.</summary>
    public static void func_CreateFile_hx(string path)
    {
        if (!File.Exists(path))
        {
            File.WriteAllText(path, string.Empty);
        }
    }
}
