/*
 * Tweens local position under the UIDOTweener cycle, restricting motion to the axes chosen by xyz
 * and optionally anchoring one end of the path to where the object sits when first played. vFrom
 * and vTo build the endpoints, InitTweener fixes the anchor and creates the tween, and the Correct
 * methods snap to the ends.
 */
using UnityEngine;
using DG.Tweening;

public class UIDOTweenPosition : UIDOTweener
{
	public enum XYZ
	{
		XYZ,
		X,
		Y,
		Z,
		XY,
		XZ,
		YZ,
	}

    /// <summary>
    /// From or To replaces that end with the local position found at the first InitTweener.
    /// </summary>
    public enum Anchor
    {
        None,
        From,
        To,
    }

    public Vector3 from;
    public Vector3 to;

    public XYZ xyz = XYZ.XYZ;

    public Anchor anchor = Anchor.None;


    /// <summary>
    /// Makes anchoring happen once, so later plays reuse the first captured position instead of
    /// wherever the object has moved to.
    /// </summary>
    private bool anchored = false;

    public Vector3 vFrom
    {
        get
        {
            // Axes not selected by xyz are taken from the current local position at the moment of
            // reading: with xyz Y, from (0,-200,0) and local position (30,0,5), vFrom is
            // (30,-200,5).
            var ret = from;
            switch (xyz)
            {
                case XYZ.X:
                    ret = new Vector3(from.x, transform.localPosition.y, transform.localPosition.z);
                    break;
                case XYZ.Y:
                    ret = new Vector3(transform.localPosition.x, from.y, transform.localPosition.z);
                    break;
                case XYZ.XY:
                    ret = new Vector3(from.x, from.y, transform.localPosition.z);
                    break;
                case XYZ.XZ:
                    ret = new Vector3(from.x, transform.localPosition.y, from.z);
                    break;
                case XYZ.YZ:
                    ret = new Vector3(transform.localPosition.x, from.y, from.z);
                    break;
                case XYZ.Z:
                    ret = new Vector3(transform.localPosition.x, transform.localPosition.y, from.z);
                    break;
                // XYZ uses every component of from.
                case XYZ.XYZ:
                    break;
            }
            return ret;
        }
    }

    public Vector3 vTo
    {
        get
        {
            // Built like vFrom; the tween receives this value once when created, so later moves on
            // unselected axes do not change its target.
            var ret = to;
            switch (xyz)
            {
                case XYZ.X:
                    ret = new Vector3(to.x, transform.localPosition.y, transform.localPosition.z);
                    break;
                case XYZ.Y:
                    ret = new Vector3(transform.localPosition.x, to.y, transform.localPosition.z);
                    break;
                case XYZ.XY:
                    ret = new Vector3(to.x, to.y, transform.localPosition.z);
                    break;
                case XYZ.XZ:
                    ret = new Vector3(to.x, transform.localPosition.y, to.z);
                    break;
                case XYZ.YZ:
                    ret = new Vector3(transform.localPosition.x, to.y, to.z);
                    break;
                case XYZ.Z:
                    ret = new Vector3(transform.localPosition.x, transform.localPosition.y, to.z);
                    break;
                case XYZ.XYZ:
                    break;
            }
            return ret;
        }
    }
    
    protected override void CorrectToFrom()
    {
        transform.localPosition = vFrom;
    }

    protected override void CorrectToTo()
    {
        transform.localPosition = vTo;
    }

    protected override void InitTweener()
    {
        if (!anchored)
        {
            from = anchor == Anchor.From ? transform.localPosition : from;
            to = anchor == Anchor.To ? transform.localPosition : to;

            anchored = true;
        }

        // Snapping to vFrom first gives the tween its start point; vTo then reads the unselected
        // axes from that same position.
        transform.localPosition = vFrom;

        tweener = DOTween.To(() => transform.localPosition, (x) => transform.localPosition = x, vTo, duration).Pause();
    }
}
