using UnityEngine;

public abstract class BaseTrail : MonoBehaviour {

    public float HitFadeoutTime = 0.7f;
    public float BeamFadeDuration = 2f;
    public float BeamNoFadeDuration = 1f;
    public float DistanceStart;
    public LineRenderer LineRenderer;


    #region Member Variables
    protected bool Initialized;
    protected bool PlayerOwner;
    protected float FadeOutTimer;
    protected float InitTimer;
    protected Vector3 TrailAPos;
    protected Vector3 TrailBPos;
    protected Vector3 TrailInitPos;
    protected int VertexCount;
    #endregion


    #region Methods
    public abstract void UpdateAddTrailPos(Vector3 inPos);
    



    protected void AddTrailPos(Vector3 inPos)
	{

		if (LineRenderer == null)
		{
			return;
		}

		TrailAPos = TrailBPos;
		TrailBPos = inPos;

		TryInitialize();

		if (!Initialized) {
			return;
		}

        // VertexCount is at least 2 here, because Initialize has run. The old last vertex is
        // pinned at inPos, then a new last vertex starts there and follows UpdateTrailPos.
        LineRenderer.SetPosition(VertexCount - 1, inPos);

        VertexCount = VertexCount + 1;
        LineRenderer.SetVertexCount(VertexCount);

        LineRenderer.SetPosition(VertexCount - 1, inPos);
    }

    public virtual void FadeOut()
    {
        FadeOutTimer = TimeManager.TimeSinceLevelLoad(PlayerOwner);
    }

    protected void Initialize()
	{
		// This is set before the null check so TryInitialize does not retry every call when there
		// is no LineRenderer.
		Initialized = true;

		if (LineRenderer == null)
		{
			return;
		}

		// make trail start and end at the same positions and update
		VertexCount = 2;
		LineRenderer.SetVertexCount(VertexCount);

        LineRenderer.SetPosition(0, TrailAPos);
        LineRenderer.SetPosition(1, TrailBPos);
    }

    public virtual void InitTrail(Vector3 inPos, bool ownerPlayer)
	{
        PlayerOwner = ownerPlayer;

        // record time
        InitTimer = TimeManager.TimeSinceLevelLoad(PlayerOwner);
        // -1 means fading has not started. FadeOut stores the start time.
        FadeOutTimer = -1;

		// record the trail positions so that we can handle cases when the trail emits on weapon-move
		TrailInitPos = inPos;
		TrailAPos = TrailInitPos;
		TrailBPos = TrailInitPos;

		// reinitialize line renderer since it could have been switched off
		Initialized = false;

		if (LineRenderer != null)
		{
			// 3 reasons to start with 0 vertex count:
			// 1) this is true "initialization", that could be checked somehow else
			// 2) this gives us time to synchronously handle collision trail 2nd possible position (see TryInitialize for more details)
			// 3) we metaphisically switch renderer off (since even with two 0 vertices it will render a point)
			VertexCount = 0;
            LineRenderer.useWorldSpace = true;
            LineRenderer.SetVertexCount(VertexCount);
		}

		// try using new positions to possibly overcome this frame's visibility artifacts
		TryInitialize();
    }

    public virtual bool IsVisible() {
        // With the defaults, a trail stays visible for 1 + 2 = 3 seconds after InitTrail.
        return (TimeManager.TimeSinceLevelLoad(PlayerOwner) - InitTimer) < (BeamNoFadeDuration + BeamFadeDuration);
    }

    protected void TryInitialize()
	{
		if (Initialized)
		{
			return;
		}

		// if weapon is moving and trail emitting simultaneously, we always want it to have away-from-emitter gradient slope

		Vector3 delta1 = TrailBPos - TrailInitPos;
		Vector3 delta2 = delta1.normalized;
		float delta1Dist = delta1.magnitude;
		// A is placed DistanceStart along the line from the init point toward B. For example, init
		// at 0, B at 10, DistanceStart 2 gives A = 10 - 8 = 2. If B equals init, the direction is
		// zero and A equals B.
		TrailAPos = TrailBPos - delta2 * (delta1Dist - DistanceStart);

		Initialize();
    }

    public virtual void UpdateTrailPos(Vector3 inPos)
	{
		if (LineRenderer == null)
		{
			return;
		}

		if (Initialized)
		{
            // Once initialized, only the last vertex follows. Before that, the position is kept as
            // the candidate end point.
            LineRenderer.SetPosition(VertexCount - 1, inPos);
        }
		else
		{    
			TrailBPos = inPos;
		}

		TryInitialize();
    }
    #endregion
}
