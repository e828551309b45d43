/*
 * Controls every ParticleSystem under one GameObject as a single effect and can pin it to a moving
 * parent. Attachments live in one static list shared by all effects. Each effect stores its slot
 * index, which is -1 when unattached, and Detach keeps the list compact by moving the last entry
 * into the freed slot. Attached effects follow their parents only when UpdateAttachments runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class ParticleEffect
{
    private struct Attachment
    {
        public ParticleEffect   m_Effect;
        public Transform        m_Parent;
        public Vector3          m_RelativePos;
        public Quaternion       m_RelativeRot;
    }

    private readonly GameObject             m_Object;
    private readonly ParticleSystem[]       m_Particles;
    private readonly Transform              m_XForm;
    private int                             m_AttachIndex = -1;

    private static readonly List<Attachment> m_Attachements = new List<Attachment>( 8 );                    // Auto-increments if required

    public ParticleEffect( GameObject obj )
    {
        m_Object = obj;
        m_XForm = obj.transform;
        m_Particles = obj.GetComponentsInChildren<ParticleSystem>();
        // Starts hidden; Init activates it.
        m_Object.SetActive( false );
    }

    public float PlaybackTime
    {
        // Reads the first system only, so the hierarchy needs at least one ParticleSystem.
        get { return m_Particles[0].time; }
    }

    public void Attach( Transform parent )
    {
        if( parent != null )
        {
            var attach = new Attachment();
            // Maps the effect's local space to world and then into the parent's local space,
            // giving the effect's current pose relative to the parent.
            Matrix4x4   relativeMat = parent.worldToLocalMatrix * m_XForm.localToWorldMatrix;

            attach.m_Effect = this;
            attach.m_Parent = parent;
            Matrix.Decompose( relativeMat, out attach.m_RelativePos, out attach.m_RelativeRot );

            // Reattaching overwrites the existing slot, so the index stays valid.
            if( m_AttachIndex == -1 )
            {
                m_AttachIndex = m_Attachements.Count;
                m_Attachements.Add( attach );
            }
            else
            {
                m_Attachements[m_AttachIndex] = attach;
            }
        }
    }

    public void Attach( Transform parent, Vector3 relPos, Quaternion relRot )
    {
        if( parent != null )
        {
            var attach = new Attachment
            {
                m_Effect = this,
                m_Parent = parent,
                m_RelativePos = relPos,
                m_RelativeRot = relRot
            };

            if( m_AttachIndex == -1 )
            {
                m_AttachIndex = m_Attachements.Count;
                m_Attachements.Add( attach );
            }
            else
            {
                m_Attachements[m_AttachIndex] = attach;
            }
        }
    }

    /// <summary>
    /// Drops every entry and resets the index of each effect that was attached.
    /// </summary>
    public static void ClearAttachments()
    {
        for( int i = 0; i < m_Attachements.Count; ++i )
        {
            // Reset first, so a later Detach on these effects does not index the cleared list.
            m_Attachements[i].m_Effect.m_AttachIndex = -1;
        }
        m_Attachements.Clear();
    }

    public void Detach()
    {
        if( m_AttachIndex != -1 )
        {
            int last = m_Attachements.Count-1;

            // Example: with slots [A,B,C], detaching A moves C into slot 0, sets C's index to 0,
            // then drops the tail, leaving [C,B].
            if( m_AttachIndex < last )
            {
                m_Attachements[m_AttachIndex] = m_Attachements[last];
                m_Attachements[m_AttachIndex].m_Effect.m_AttachIndex = m_AttachIndex;
            }

            m_Attachements.RemoveAt( last );
            m_AttachIndex = -1;
        }
    }

    public void Done()
    {
        m_Object.SetActive( false );
        Detach();
    }

    public void Init( Vector3 pos, Quaternion rot, float speed )
    {
        m_Object.SetActive( true );
        m_XForm.position = pos;
        m_XForm.rotation = rot;

        int i = m_Particles.Length;
        while( i > 0 )
        {
            --i;
            m_Particles[i].playbackSpeed = speed;
            // Passing false plays just this system; every child system is already in the array and
            // is played on its own.
            m_Particles[i].Play( false );
        }
    }

    public bool IsAttached()
    {
        return m_AttachIndex != -1;
    }

    public bool IsFinished()
    {
        int i = m_Particles.Length;
        while( i > 0 )
        {
            --i;

            // The effect is finished only when no system is still alive.
            if( m_Particles[i].IsAlive( false ) )
            {
                return false;
            }
        }
        return true;
    }

    public void SetSpeed( float speed )
    {
        int i = m_Particles.Length;
        while( i > 0 )
        {
            --i;
            m_Particles[i].playbackSpeed = speed;
        }
    }

    public void Stop()
    {
        int i = m_Particles.Length;
        while( i > 0 )
        {
            --i;
            m_Particles[i].Stop( false );
        }
    }

    public static void UpdateAttachments()
    {
        for( int i = 0; i < m_Attachements.Count; ++i )
        {
            Attachment curr = m_Attachements[i];

            if( curr.m_Parent != null )
            {
                // TransformPoint applies the parent's position, rotation and scale to the stored
                // offset.
                curr.m_Effect.m_XForm.position = curr.m_Parent.TransformPoint( curr.m_RelativePos );
                curr.m_Effect.m_XForm.rotation = curr.m_Parent.rotation * curr.m_RelativeRot;
            }
            else
            {
                // A destroyed or missing parent compares equal to null; the effect is stopped, but
                // its slot stays in the list until Detach or ClearAttachments.
                curr.m_Effect.Stop();
            }
        }
    }
}
