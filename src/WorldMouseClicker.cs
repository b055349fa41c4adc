using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class WorldMouseClicker : MonoBehaviour
{
    private const string primaryButtonKey = "UsePrimaryAbility";
    private const string secondaryButtonKey = "UseSecondaryAbility";

    [SerializeField]
    private float clickTimeOutDelay = 0.25f;

    [SerializeField]
    private float clickOffsetAllowancePercentage = 0.005f;
    private float clickOffsetAllowance;

    private Camera mainCam;
    private Plane plane;

    private Vector3 mousePosAtStartMov;
    private bool isValidClick;
    private InputInformation inputInformation;

    private SurvivorTruck truck;
    private RAGameManager gameManager;
    private bool gameplayEnabled;

    private void Start()
    {
        this.truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        this.truck.OnStartedUnloadingCharacters += this.OnStartedUnloadingCharacters;
        this.gameManager = RAGameManager.FindInstance();
        this.gameManager.WaveWon += this.WaveWon;

        plane = new Plane(Vector3.forward, Vector3.zero);
        inputInformation = GameObjectSingleton<InputInformation>.Instance;
        clickOffsetAllowance = Screen.height * clickOffsetAllowancePercentage;
        mainCam = Camera.main;

#if UNITY_EDITOR
        clickOffsetAllowance = Screen.width * clickOffsetAllowancePercentage;
#endif


    }

    private void WaveWon(int obj)
    {

        this.gameplayEnabled = false;
    }

    private void OnStartedUnloadingCharacters()
    {
        if (!this.gameManager.WaveInfo.IsWaveRunning)
        {
            return;
        }

        this.gameplayEnabled = true;
    }

    public bool IsMouseDown(ClickerInputType inputType)
    {
        if (Input.GetMouseButtonDown(0) && inputType == ClickerInputType.PrimaryButton)
        {
            return true;
        }
        if (Input.GetMouseButtonDown(1) && inputType == ClickerInputType.SecondaryButton)
        {
            return true;
        }
        if (((Input.GetMouseButtonDown(0)) || (Input.GetMouseButtonDown(1))) && (inputType == ClickerInputType.Any))
        {
            return true;
        }


        return false;
    }

    public bool IsMouseUp(ClickerInputType inputType)
    {
        if (Input.GetMouseButtonUp(0) && inputType == ClickerInputType.PrimaryButton)
        {
            return true;
        }
        if (Input.GetMouseButtonUp(1) && inputType == ClickerInputType.SecondaryButton)
        {
            return true;
        }
        if (((Input.GetMouseButtonUp(0)) || (Input.GetMouseButtonUp(1))) && (inputType == ClickerInputType.Any))
        {
            return true;
        }

        return false;
    }

    public bool TryGetWorldPosition(out Vector3 pos, ClickerInputType inputType)
    {
        if (!gameplayEnabled || inputType == ClickerInputType.None)
        {
            pos = Vector3.zero;
            return false;
        }
        Vector3 outputVector;

        bool mouseDown = this.IsMouseDown(inputType);
        var ppos = Input.mousePosition;
        ScreenCenterPosition(ppos.z);
        if (mouseDown)
        {
            this.StopAllCoroutines();
            StartCoroutine(this.ClickTimeOut());
            mousePosAtStartMov = ppos;

            outputVector = Vector3.zero;
            pos = outputVector;
            return false;
        }

        if (!this.IsMouseUp(inputType))
        {
            pos = Vector3.zero;
            return false;
        }

        if (!this.IsMouseNotOverUI())
        {
            pos = Vector3.zero;
            return false;
        }

        outputVector = this.FindWorldPositionAtScreenTarget(ppos);

        if (this.cameraWasMoved())
        {
            pos = outputVector;
            return false;
        }

        bool result = isValidClick;
        pos = outputVector;

        if (!result)
        {
            return false;
        }

        this.StopAllCoroutines();

        return true;
    }

    public bool IsMouseNotOverUI()
    {
        return EventSystem.current == null || !EventSystem.current.IsPointerOverGameObject();
    }

    public Vector3 FindWorldPositionAtScreenTarget(Vector3 screenTargetPosition)
    {
        Ray ray = mainCam.ScreenPointToRay(screenTargetPosition);
        Vector3 targetPoint = Vector3.zero;
        float dist = 0f;
        if (plane.Raycast(ray, out dist))
        {
            targetPoint = ray.GetPoint(dist);
        }

        return targetPoint;
    }

    public static Vector3 ScreenCenterPosition(float z = 0)
    {
        return new Vector3(Screen.width / 2f, Screen.height / 2f, z);
    }

    bool cameraWasMoved()
    {
        return false;
    }

    private IEnumerator ClickTimeOut()
    {
        this.isValidClick = true;
        yield return new WaitForSecondsRealtime(this.clickTimeOutDelay);
        this.isValidClick = false;
    }
}
