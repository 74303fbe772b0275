/*
 * Frames the garage camera on the vehicle on the platform. On each vehicle or category change
 * message it re-reads the platform's current vehicle and recomputes that vehicle's bounds and the
 * four corners of its front face. Zooming in briefly moves the main camera to search, along +Z
 * from the bounds center, for the nearest point that sees all four corners; it then restores the
 * camera, hides the menus and passes that target to GarageCamera. Zooming out shows the menus and
 * disables the mobile zoom. Start must run before any message arrives, because it finds the
 * platform and the first vehicle.
 */
using UnityEngine;

public class ZoomVehicleMobile : MonoBehaviour
{
    #region fields & properties
    public GameObject m_currentVehicle = null;

    Bounds m_bounds;
    Vector3 _camPos;
    /// <summary>
    /// Passed unchanged to GarageCamera.EnableMobileZoom.
    /// </summary>
    public float zoomSpeed = 5;
    /// <summary>
    /// Pitch in degrees of the zoom target rotation, whose yaw is fixed at 180.
    /// </summary>
    private float m_zoomRotation = 15;


    public GameObject categoriesMenu;
    public GameObject vehiclesMenu;
    public GameObject leftArrow;
    public GameObject rightArrow;
    public GameObject tutorialButtons;
    public GameObject pricePopup;

    private GarageCirclePlatform platform;
    private Vector3 m_originalCamPosition;
    private Quaternion m_originalCamRotation;

    private Vector3[] m_aabbPoints;
    private GarageCamera m_cam;

    #endregion

    #region methods

    // Use this for initialization
    private void Start()
    {
        // Each listener here is removed in OnDestroy; removing them keeps the messenger from
        // calling a destroyed object.
        Messenger.AddListener("StartZoomOutVehicle", OnZoomOutVehicle);
        Messenger.AddListener("StartZoomInVehicle", OnZoomInVehicle);

        Messenger<int>.AddListener("OnChangeVehicle", OnChangeVehicle);
        Messenger<VehicleType>.AddListener("SelectCategory", OnSelectCategory);
        Messenger<string>.AddListener("SelectVehicle", OnSelectVehicle);

        platform = GameObject.FindObjectOfType<GarageCirclePlatform>();

        m_currentVehicle = platform.GetCurrentVehicle();

        SetBounds();

        m_originalCamPosition = Camera.main.transform.position;
        m_originalCamRotation = Camera.main.transform.rotation;
        m_cam = Camera.main.GetComponent<GarageCamera>();

    }
    
    private void OnDestroy()
    {
        Messenger.RemoveListener("StartZoomInVehicle", OnZoomInVehicle);
        Messenger.RemoveListener("StartZoomOutVehicle", OnZoomOutVehicle);

        Messenger<int>.RemoveListener("OnChangeVehicle", OnChangeVehicle);
        Messenger<VehicleType>.RemoveListener("SelectCategory", OnSelectCategory);
        Messenger<string>.RemoveListener("SelectVehicle", OnSelectVehicle);
    }

    void OnSelectVehicle(string vehicle)
    {
        m_currentVehicle = platform.GetCurrentVehicle();
        SetBounds();
    }

    void OnSelectCategory(VehicleType category)
    {
        m_currentVehicle = platform.GetCurrentVehicle();
        SetBounds();
    }

    void OnChangeVehicle(int index)
    {
        m_currentVehicle = platform.GetCurrentVehicle();
        SetBounds();
    }

    void SetBounds()
    {
        // The box starts as a zero-size box at the vehicle's pivot, so it always includes the
        // pivot; renderers whose name contains "shadow" (case-sensitive) are left out.
        m_bounds = new Bounds(m_currentVehicle.transform.position, Vector3.zero);
        MeshRenderer[] renderers = m_currentVehicle.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer render in renderers)
        {
            if (render.gameObject.name.IndexOf("shadow") == -1)
            {
                m_bounds.Encapsulate(render.bounds);
            }
        }

        m_aabbPoints = new Vector3[4];
        // Corners of the face at max z, since max minus size is min: example max (2,1.5,3) and
        // size (4,1.5,6) give (2,1.5,3), (-2,1.5,3), (-2,0,3) and (2,0,3).
        m_aabbPoints[0] = m_bounds.max;
        m_aabbPoints[1] = new Vector3(m_bounds.max.x - m_bounds.size.x, m_bounds.max.y, m_bounds.max.z);
        m_aabbPoints[2] = new Vector3(m_bounds.max.x - m_bounds.size.x, m_bounds.max.y - m_bounds.size.y, m_bounds.max.z);
        m_aabbPoints[3] = new Vector3(m_bounds.max.x, m_bounds.max.y - m_bounds.size.y, m_bounds.max.z);
    }

    private void OnZoomOutVehicle()
    {
        ShowUI();

        //deshabilitar zoom acá:
        GameObject.FindObjectOfType<GarageCamera>().DisableMobileZoom();
    }

    private void OnZoomInVehicle()
    {
        SetBounds();

        bool foundPosition = false;
        float originalDistance = Vector3.Distance(Camera.main.transform.position, m_currentVehicle.transform.position);

        Vector3 dir = Vector3.forward;

        Vector3 oldPos = Camera.main.transform.position;
        Quaternion oldRotation = Camera.main.transform.rotation;

        Camera.main.transform.position = m_bounds.center;
        // Yaw 180 looks along -Z while the search moves along +Z, so the camera looks back at the
        // max-z face that holds the four corners.
        Camera.main.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));

        float accumulator = 0;
        while (!foundPosition)
        {
            // Steps 0.01 units further out each pass until all four corners are in the view: in
            // front of the camera and inside viewport x and y in [0,1]. A corner behind the camera
            // projects mirrored, so without the depth it could count as inside.
            accumulator += 0.01f;
            Camera.main.transform.position = m_bounds.center + dir * accumulator;

            int insidePoints = 0;
            foreach (Vector3 point in m_aabbPoints)
            {
                if (MathUtil.IsInViewport(point))
                {
                    insidePoints++;
                }
            }
            foundPosition = insidePoints == 4;
        }

        _camPos = Camera.main.transform.position;
        // The target is raised by half the box height above the found position.
        _camPos.y += m_bounds.extents.y;

        // The search only moves the camera to measure; its pose is put back before GarageCamera
        // receives the target.
        Camera.main.transform.position = oldPos;
        Camera.main.transform.rotation = oldRotation;

        HideUI();
        GameObject.FindObjectOfType<GarageCamera>().EnableMobileZoom(Quaternion.Euler(m_zoomRotation, 180f, 0f), _camPos, zoomSpeed);
    }

    void ShowUI()
    {
        leftArrow.SetActive(true);
        rightArrow.SetActive(true);
        tutorialButtons.SetActive(true);

        categoriesMenu.GetComponent<TweenPosition>().enabled = true;
        // Play(false) runs the tweens in reverse; the price popup is tweened only while it is
        // active in the hierarchy.
        categoriesMenu.GetComponent<TweenPosition>().Play(false);
        vehiclesMenu.GetComponent<TweenPosition>().enabled = true;
        vehiclesMenu.GetComponent<TweenPosition>().Play(false);
        if(pricePopup.activeInHierarchy)
        {
            pricePopup.GetComponent<TweenPosition>().enabled = true;
            pricePopup.GetComponent<TweenPosition>().Play(false);
        }
    }

    void HideUI()
    {
        leftArrow.SetActive(false);
        rightArrow.SetActive(false);
        tutorialButtons.SetActive(false);

        categoriesMenu.GetComponent<TweenPosition>().enabled = true;
        // Play(true) runs the same tweens forward to move the menus away while zoomed.
        categoriesMenu.GetComponent<TweenPosition>().Play(true);
        vehiclesMenu.GetComponent<TweenPosition>().enabled = true;
        vehiclesMenu.GetComponent<TweenPosition>().Play(true);
        if(pricePopup.activeInHierarchy)
        {
            pricePopup.GetComponent<TweenPosition>().enabled = true;
            pricePopup.GetComponent<TweenPosition>().Play(true);
        }
    }

    void OnDrawGizmos()
    {
        // Editor gizmos showing the bounds box and the four face corners from the last SetBounds
        // call.
        Gizmos.color = Color.white;
        Gizmos.DrawWireCube(m_bounds.center, m_bounds.size);

        if(m_aabbPoints != null && m_aabbPoints.Length > 0)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawWireSphere(m_aabbPoints[0], 0.1f);
            Gizmos.DrawWireSphere(m_aabbPoints[1], 0.1f);
            Gizmos.DrawWireSphere(m_aabbPoints[2], 0.1f);
            Gizmos.DrawWireSphere(m_aabbPoints[3], 0.1f);
        }
    }

    #endregion
}
