/*
 * Turns drags on a UI image into virtual Horizontal/Vertical axis values for
 * CrossPlatformInputManager. Awake registers one axis per enabled direction, and OnDestroy removes
 * them. The first pointer down claims the pad, and drags from any other pointer are ignored.
 * OnDrag only stores a scaled momentum. Update pushes that momentum to the axes, either decaying
 * it over frames when spring is on or sending it for a single frame and then clearing it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;
[RequireComponent(typeof(Image))]
public class UGuiTouchSwipePad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public enum AxisOption
    {
        Both,
        OnlyHorizontal,
        OnlyVertical
    }

    public AxisOption axesToUse = AxisOption.Both;
    public string horizontalAxisName = "Horizontal";
    public string verticalAxisName = "Vertical";

    public float momentumAmount = 35f;
    public bool smoothDragStart = true;
    public bool spring = true;
    public float strength = 9f;
    public int targetFrameRate = 60;

    private UIRoot mRoot;
    private Vector2 mMomentum = Vector2.zero;
    private bool mDragStarted;

    private bool useX;
    private bool useY;

    public bool CanMove = true;

    private CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis;
    private CrossPlatformInputManager.VirtualAxis verticalVirtualAxis;

    /// <summary>
    /// int.MinValue marks that no pointer owns the pad.
    /// </summary>
    private int touchId = int.MinValue;

    public void OnDrag(PointerEventData data)
    {
        if (touchId != data.pointerId)
        {
            return;
        }
        // With smoothDragStart, the first drag event of each press is dropped, which avoids a jump
        // when the drag begins.
        if (smoothDragStart && !mDragStarted)
        {
            mDragStarted = true;
            return;
        }
        Vector2 delta = data.delta;

        // Each drag event overwrites the momentum rather than adding to it. Example: a delta of
        // (10,0) with both factors at 1 gives 10·0.1·2 = (2,0).
        mMomentum = delta * 0.1f * GameManager.AimSensitivity * FOVController.CurrentFixSniperScope * 2.0f;

    }



    public void OnPointerDown(PointerEventData data)
    {
        // Later pointers cannot take over until the owning pointer lifts.
        if (touchId == int.MinValue)
        {
            mDragStarted = false;
            mMomentum = Vector2.zero;
            touchId = data.pointerId;
        }

    }

    public void OnPointerUp(PointerEventData data)
    {
        if (touchId == data.pointerId)
        {
            touchId = int.MinValue;
            mMomentum = Vector2.zero;
            mDragStarted = false;
            // The axes are zeroed at once so input stops on release.
            UpdateVirtualAxes(Vector3.zero);
        }
    }

    void Awake()
    {
        CanMove = true;
        useX = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal;
        useY = axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical;

        if (useX)
        {

            horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(horizontalVirtualAxis);
            
        }
        if (useY)
        {
            verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            CrossPlatformInputManager.RegisterVirtualAxis(verticalVirtualAxis);
           
        }

    }

    void OnDestroy()
    {
        if (useX)
            horizontalVirtualAxis.Remove();
        if (useY)
            verticalVirtualAxis.Remove();
    }

    void UpdateVirtualAxes(Vector2 value)
    {
        if (useX)
            horizontalVirtualAxis.Update(value.x);

        if (useY)
            verticalVirtualAxis.Update(value.y);
    }


    void Update()
    {
        if (spring)
        {
            // The momentum is shrunk in place each frame; once its squared length falls to 0.001
            // or below, it is snapped to zero and a final zero is sent.
            if (mMomentum.sqrMagnitude > 0.001f)
            {
                var deltaTime = RealTime.deltaTime;
                NGUIMath.SpringDampen(ref mMomentum, strength, deltaTime);
                UpdateVirtualAxes(mMomentum);
            }
            else if (mMomentum != Vector2.zero)
            {
                mMomentum = Vector2.zero;
                UpdateVirtualAxes(mMomentum);
            }
        }
        else if (CanMove)
        {
            // Without spring, each drag value reaches the axes for just one frame.
            UpdateVirtualAxes(mMomentum);
            mMomentum = Vector2.zero;
        }
        else
        {
            // When CanMove is false, stored drags are discarded and the axes are held at zero.
            mMomentum = Vector2.zero;
            UpdateVirtualAxes(mMomentum);
        }
    }
}
