/*
 * Scrolls or turns the main camera from the left/right arrow keys or the first touch's horizontal
 * drag. Each frame Update turns input into a delta and passes it to UpdateMove or UpdateRotate by
 * controlType; both add the delta to a speed, move the camera by speed times frame time within
 * limits, then let the speed decay toward zero. OnDisable puts the camera back at its start.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class StageCameraController : MonoBehaviour
{
    public ControlType controlType = ControlType.Move;
    [Header("平移")]
    public float maxX;
    public float minX;
    public float defaultX;

    public float moveSensitivity = 0.1f;
    public float moveSlowDown = 20f;
    private float moveSpeed = 0f;

    public float minRotateY = -9f;
    public float maxRotateY = 17.5f;
    public float rotSensitivity = 0.1f;
    public float rotSlowDown = 20f;
    private float rotSpeed = 0f;

    /// <summary>
    /// Taken from Camera.main in Awake; every method here moves that camera.
    /// </summary>
    private Camera camera;


    [Header("旋转")]
    private float _cameraRotY = 0;

    public enum ControlType
    {
        Move,
        Rotate
    }

    // Use this for initialization
    void Start()
    {


    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
        ResetCamera();
    }

    // Use this for initialization
    void Awake()
    {
        camera = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        float deltaX = 0;
        // Arrow keys take priority over touch and give a fixed 10 per frame; touch gives the drag
        // in pixels since the last frame.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            deltaX = -10;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            deltaX = 10;
        }
        else if (Input.touchCount > 0)
        {
            deltaX = Input.GetTouch(0).deltaPosition.x;
        }

        if (controlType == ControlType.Move)
        {
            UpdateMove(deltaX);
        }
        else if (controlType == ControlType.Rotate)
        {
            UpdateRotate(deltaX);
        }
    }

    /// <summary>
    /// Speed builds from input and decays by moveSlowDown per second. With defaults and 0.02 s
    /// frames, holding the right arrow adds 1 and removes 0.4 each frame, so speed grows 0.6 a
    /// frame and the camera moves toward smaller x. Position is clamped to minX..maxX; the speed is
    /// not reset at the edge.
    /// </summary>
    private void UpdateMove(float deltaX)
    {
        moveSpeed += deltaX * moveSensitivity;
        var camPos = camera.transform.position;
        camPos.x -= moveSpeed * Time.deltaTime;

        if (camPos.x > maxX)
        {
            camPos.x = maxX;
        }
        else if (camPos.x < minX)
        {
            camPos.x = minX;
        }

        camera.transform.position = camPos;

        float absMoveSpeed = Mathf.Abs(moveSpeed);
        // The sign is kept apart so decay only shrinks the magnitude and stops at zero rather than
        // crossing it.
        float moveSpeedPlus = (moveSpeed > 0) ? 1 : -1;
        if (absMoveSpeed > 0)
        {
            absMoveSpeed -= moveSlowDown * Time.deltaTime;
            if (absMoveSpeed < 0)
            {
                absMoveSpeed = 0;
            }

            moveSpeed = absMoveSpeed * moveSpeedPlus;
        }
    }

    /// <summary>
    /// Setting it writes the y Euler angle into the camera rotation, keeping x and z; reads return
    /// the stored field, not a value read back from the camera.
    /// </summary>
    private float cameraRotY
    {
        get
        {
            return _cameraRotY;
        }
        set
        {
            _cameraRotY = value;
            var camRot = camera.transform.rotation;
            Vector3 rot = camRot.eulerAngles;
            rot.y = value;
            camRot.eulerAngles = rot;
            camera.transform.rotation = camRot;
        }
    }

    private void UpdateRotate(float deltaX)
    {
        rotSpeed += deltaX * rotSensitivity;

        // Clamped to minRotateY..maxRotateY after the step; each assignment through cameraRotY
        // updates the camera.
        cameraRotY -= rotSpeed * Time.deltaTime;

        if (cameraRotY > maxRotateY)
        {
            cameraRotY = maxRotateY;
        }
        else if (cameraRotY < minRotateY)
        {
            cameraRotY = minRotateY;
        }

        float absRotSpeed = Mathf.Abs(rotSpeed);
        float rotSpeedPlus = (rotSpeed > 0) ? 1 : -1;
        if (absRotSpeed > 0)
        {
            absRotSpeed -= rotSlowDown * Time.deltaTime;
            if (absRotSpeed < 0)
            {
                absRotSpeed = 0;
            }

            rotSpeed = absRotSpeed * rotSpeedPlus;
        }
    }

    private void InitCamera()
    {
        if (controlType == ControlType.Move)
        {
            camera.transform.position = new Vector3(defaultX, 0, -10);
        }
        else if (controlType == ControlType.Rotate)
        {
            camera.transform.rotation = Quaternion.identity;
            _cameraRotY = 0;
        }
    }

    /// <summary>
    /// Called from OnDisable: Move mode returns to x 0, not defaultX, and Rotate mode to no
    /// rotation.
    /// </summary>
    private void ResetCamera()
    {
        if (controlType == ControlType.Move)
        {
            camera.transform.position = new Vector3(0, 0, -10);
        }
        else if (controlType == ControlType.Rotate)
        {
            camera.transform.rotation = Quaternion.identity;
            _cameraRotY = 0;
        }
    }
}
