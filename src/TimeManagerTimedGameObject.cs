using UnityEngine;

/// <summary>
/// Matches the attached Animator, particles, rigidbodies and audio to TimeManager's scale.
/// </summary>
public class TimeManagerTimedGameObject: MonoBehaviour
{
	private Animator		aniMecanim;
	private AudioSource		asAudio;
	private ParticleSystem	psShuriken;
	private Rigidbody		rbRigidbody;
	private Rigidbody2D		rbRigidbody2D;

	private Vector3			vecSavedSpeed;
	private Vector2 		vecSavedSpeed2D;
	private Vector3			vecSavedSpin;
	private float 			vecSavedSpin2D;
	private bool			bSavedSpeedValid;
	private bool			bSavedSpeed2DValid;

	
	private void Awake()
	{
		// Get all required components
		aniMecanim		=	gameObject.GetComponent<Animator>();
		psShuriken		=	gameObject.GetComponent<ParticleSystem>();
		rbRigidbody		=	gameObject.GetComponent<Rigidbody>();
		rbRigidbody2D	=	gameObject.GetComponent<Rigidbody2D>();
		asAudio			=	gameObject.GetComponent<AudioSource>();

		// Applies the current scale right away, before subscribing for later changes.
		OnTimeScaleChange();

		TimeManager.Callback		+=	OnTimeScaleChange;
	}


	protected virtual void OnTimeScaleChange()
	{
		// Invoked whenever TimeManager sets its time scale

		SetSpeedAssigned(TimeManager.TimeScale);
	}

	protected virtual void SetSpeedAssigned(float _timeScale)
	{
		// Animator fix
		if (aniMecanim != null)
		{
			aniMecanim.speed				=	_timeScale;
		}

		// Particle System fix
		if (psShuriken != null)
		{
			psShuriken.playbackSpeed = _timeScale;
		}


		// 3D Rigidbody fix
		if (rbRigidbody != null)
		{
			// Timescale is zero; Store velocity and deactivate gravity
			if (_timeScale == 0)
			{
				// Speeds are saved only when the scale is zero and restored once when leaving it.
				if (!bSavedSpeedValid)
				{
					vecSavedSpeed			=	rbRigidbody.velocity;
					vecSavedSpin			=	rbRigidbody.angularVelocity;
					bSavedSpeedValid		=	true;
				}
				rbRigidbody.isKinematic		=	true;
			}
			// Timescale is slowed; Restore velocity and activate gravity
			else if (_timeScale != 1)
			{
				rbRigidbody.isKinematic		=	false;
				if (bSavedSpeedValid)
				{
					rbRigidbody.velocity		=	vecSavedSpeed;
					rbRigidbody.angularVelocity	=	vecSavedSpin;
					bSavedSpeedValid			=	false;
				}
			}
			// Timescale is unused; Restore velocity and activate gravity
			else
			{
				rbRigidbody.isKinematic		=	false;
				if (bSavedSpeedValid)
				{
					rbRigidbody.velocity		=	vecSavedSpeed;
					rbRigidbody.angularVelocity	=	vecSavedSpin;
					bSavedSpeedValid			=	false;
				}
			}
		}

		// 2D Rigidbody fix
		if (rbRigidbody2D != null)
		{
			// Timescale is zero; Store velocity and deactivate gravity
			if (_timeScale == 0)
			{
				if (!bSavedSpeed2DValid)
				{
					vecSavedSpeed2D			=	rbRigidbody2D.velocity;
					vecSavedSpin2D			=	rbRigidbody2D.angularVelocity;
					bSavedSpeed2DValid		=	true;
				}
				rbRigidbody2D.isKinematic	=	true;
			}
			// Timescale is slowed; Restore velocity and activate gravity
			else if (_timeScale != 1)
			{
				rbRigidbody2D.isKinematic		=	false;
				if (bSavedSpeed2DValid)
				{
					rbRigidbody2D.velocity			=	vecSavedSpeed2D;
					rbRigidbody2D.angularVelocity	=	vecSavedSpin2D;
					bSavedSpeed2DValid				=	false;
				}
			}
			// Timescale is unused; Restore velocity and activate gravity
			else
			{
				rbRigidbody2D.isKinematic		=	false;
				if (bSavedSpeed2DValid)
				{
					rbRigidbody2D.velocity			=	vecSavedSpeed2D;
					rbRigidbody2D.angularVelocity	=	vecSavedSpin2D;
					bSavedSpeed2DValid				=	false;
				}
			}
		}

		// Audiosource Pitch fix
		if (asAudio != null)
		{
			// Clamp keeps the pitch in a usable range
			asAudio.pitch		=	Mathf.Clamp(_timeScale, 0.15f, 2f);
		}
	}
}
