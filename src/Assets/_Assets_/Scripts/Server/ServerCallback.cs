/*
 * Delegate type for handlers that receive a UnityEngine WWW request object.
 */
using UnityEngine;

namespace Assets._Assets_.Scripts.Server {
    public delegate void ServerCallback(WWW www);
}
