/*
 * Wraps Unity ray and sphere casts so results come back as HitList objects filled with HitInfo
 * entries, both taken from static pools instead of fresh allocations. HitInfo instances are handed
 * out in sequence from a growable list, while HitLists come from a fixed ring of 64 that wraps
 * around. Reset rewinds both pools, so any list or hit obtained earlier may be cleared and
 * refilled afterwards and should not be kept across it. Each HitInfo copies a RaycastHit's data
 * and looks up the HitZone on the hit collider.
 */
using UnityEngine;
using System.Collections.Generic;

public static class HitDetection 
{
	//
	// Fields and constants
	//

	private const int DEFAULT_LAYERS = -5;
	private const int HPOOL_INIT_SIZE = 256;
	private const int RPOOL_SIZE = 64;
	private static readonly List<HitInfo> m_HPool;
	private static int m_HPoolIndex;
	private static readonly HitList[] m_RPool;
	private static int m_RPoolIndex;

	//
	// Constructors
	//

	static HitDetection()
	{
		m_RPool = new HitList[RPOOL_SIZE];
		for (int i = 0; i < RPOOL_SIZE; i++)
		{
			m_RPool[i] = new HitList();
		}

		m_HPool = new List<HitInfo>(HPOOL_INIT_SIZE);
		m_HPoolIndex = 0;
		for (int i = 0; i < HPOOL_INIT_SIZE; i++)
		{
			m_HPool.Add(new HitInfo());
		}
	}

	//
	// Methods
	//

	private static HitInfo GetPooledHit()
	{
		if (m_HPoolIndex == m_HPool.Count)
		{
			// When the pool runs out it grows by 32 fresh entries so the index stays valid; with
			// 256 already handed out, the 257th request grows Count to 288.
			for (int i = 32; i-- > 0; )
			{
				m_HPool.Add(new HitInfo());
			}
		}

		return m_HPool[m_HPoolIndex++];
	}

	private static HitList GetPooledHitsList()
	{
		// Ring reuse: without a Reset, the 65th request returns the first list again, cleared, so
		// the results a caller got from it are gone.
		if (m_RPoolIndex == m_RPool.Length)
		{
			m_RPoolIndex = 0;
		}

		HitList items = m_RPool[m_RPoolIndex++];
		items.Clear();
		return items;
	}

	//
	// Public methods
	//

	public static HitList RayCast(Vector3 pos, Vector3 dir, float dist, bool sortResult, int layers = DEFAULT_LAYERS)
	{
		HitList items = GetPooledHitsList();

		RaycastHit[] hits = Physics.RaycastAll(pos, dir, dist, layers);
		items.Reserve(hits.Length);
		for (int i = 0; i < hits.Length; i++)
		{
			HitInfo hit = GetPooledHit(); hit.Set(hits[i]);
			items.Add(hit);
		}

		if((sortResult == true) && (items.Count > 1))
		{
			items.Sort();
		}

		return items;
	}

	public static bool RayCastCheck(Vector3 pos, Vector3 dir, float dist, int layers = DEFAULT_LAYERS, bool ignoreTriggers = true)
	{
        if (ignoreTriggers) {
            RaycastHit[] hits = Physics.RaycastAll(pos, dir, dist, layers);
            for (int i = 0; i < hits.Length; i++) {
                // Any non-trigger collider along the ray counts as a hit; triggers are skipped one
                // by one, which is why every hit is fetched rather than only the first.
                if (hits[i].collider.isTrigger == false) {
					return true;
				}
			}
        } else {
            return Physics.Raycast(pos, dir, dist, layers) == true;
        }

		return false;
	}

	public static void Reset(bool endOfFrame = false)
	{	
		// Walks back down to index zero, clearing the references in each handed-out HitInfo so the
		// same objects are handed out again from the start.
		while (m_HPoolIndex > 0)
		{
			m_HPool[--m_HPoolIndex].Reset();
		}

		m_RPoolIndex = 0;
    }

	public static HitList SphereCast(Vector3 pos, Vector3 dir, float radius, float dist, bool sortResult, int layers = DEFAULT_LAYERS)
	{
		HitList items = GetPooledHitsList();

		RaycastHit[] hits = Physics.SphereCastAll(pos, radius, dir, dist, layers);
		items.Reserve(hits.Length);
		for (int i = 0; i < hits.Length; i++)
		{
			HitInfo hit = GetPooledHit(); hit.Set(hits[i]);
			items.Add(hit);
		}

		if((sortResult == true) && (items.Count > 1))
		{
			items.Sort();
		}

		return items;
	}

	public static bool SphereCastCheck(Vector3 pos, Vector3 dir, float radius, float dist, int layers = DEFAULT_LAYERS)
	{
		if (Physics.SphereCast(new Ray(pos, dir), radius, dist, layers))
		{
			return true;
		}

		return false;
    }
}

public sealed class HitInfo
{

	//
	// Fields
	//

	public Collider collider;
	public float distance;
	public HitZone hitZone;
	public Vector3 normal;
	public Vector3 point;
	public Vector2 textureCoord;
	private Transform transform_cached;

	//
	// Properties
	//

	public bool inTrigger
	{
		get
		{
			return (collider != null) && collider.isTrigger;
		}
	}

	public PhysicMaterial physMaterial
	{
		get
		{
			return this.collider.sharedMaterial;
		}
	}

	public Rigidbody rigidbody
	{
		get
		{
			return (collider != null) ? collider.attachedRigidbody : null;
		}
	}

	public Transform transform
	{
		get
		{
			// Cached on first use; a collider with an attached rigidbody resolves to the
			// rigidbody's transform, so hits on child colliders report the body's object.
			// Set(RaycastHit) leaves this cache alone and relies on Reset having cleared it.
			if ((transform_cached == null) && (collider != null))
			{
				transform_cached = (collider.attachedRigidbody != null) ? collider.attachedRigidbody.transform : collider.transform;
			}
			return transform_cached;
		}
	}

	//
	// Methods
	//

	public void Reset()
	{
		collider = null;
		transform_cached = null;
        hitZone = null;
    }

	public void Set(HitInfo src)
	{
		point = src.point;
		normal = src.normal;
		distance = src.distance;
		collider = src.collider;
		transform_cached = src.transform_cached;

		textureCoord = src.textureCoord;
        hitZone = src.hitZone;
    }

	public void Set(RaycastHit src)
	{
		point = src.point;
		normal = src.normal;
		distance = src.distance;
		collider = src.collider;
        // Only the hit collider's own object is searched for a HitZone; the field is null when
        // none is there.
        hitZone = collider.GetComponent(typeof(HitZone)) as HitZone;

		MeshCollider meshCollider = src.collider as MeshCollider;
		// textureCoord is written only for mesh colliders; for other colliders the field keeps
		// whatever value it already had.
		if (meshCollider != null)
		{
			textureCoord = src.textureCoord;
		}
    }
}
