/*
 * Wraps transform access in short properties and caches component lookups. Each component getter
 * searches once and then returns the cached reference. It searches again while the cache is null,
 * including after the component is destroyed, because Unity's null check is true for destroyed
 * objects.
 */
using UnityEngine;

/// <summary>
/// Base of every behaviour in the project. Shortcuts to the transform and to the components used most often.
/// </summary>
public class SuperBehaviour : MonoBehaviour
{
    #region TRANSFORM SHORTCUTS
    public Vector3 pos
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public Quaternion rot
    {
        get { return transform.rotation; }
        set { transform.rotation = value; }
    }

    /// <summary>
    /// Setting fwd rotates the object so its forward axis points along the value. FaceFlatObject
    /// passes a flattened vector, so only its yaw changes.
    /// </summary>
    public Vector3 fwd
    {
        get { return transform.forward; }
        set { transform.forward = value; }
    }

    public Vector3 right
    {
        get { return transform.right; }
    }

    public Vector3 scale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    /// <summary>
    /// Drops the height of a vector. Does not normalise it.
    /// </summary>
    public static Vector3 Flatten(Vector3 vector)
    {
        // Example: (3, 2, 4) becomes (3, 0, 4), which has length 5 and is not normalised.
        vector.y = 0;
        return vector;
    }
    #endregion

    #region COMPONENT SHORTCUTS
    //Fetched the first time they are asked for, so components added at runtime are found too.
    Rigidbody _rb;
    CharacterController _cc;
    Animator _anim;
    Renderer _ren;
    Collider _col;
    SphereCollider _sphereCol;
    BoxCollider _boxCol;

    public Rigidbody rb
    {
        get
        {
            // If the object has no Rigidbody, null is returned and the lookup is repeated on every
            // access. The other getters behave the same way.
            if (_rb == null)
            {
                _rb = GetComponent<Rigidbody>();
            }
            return _rb;
        }
    }

    public CharacterController cc
    {
        get
        {
            if (_cc == null)
            {
                _cc = GetComponent<CharacterController>();
            }
            return _cc;
        }
    }

    public Animator anim
    {
        get
        {
            if (_anim == null)
            {
                _anim = GetComponent<Animator>();
                // Falls back to the children, so an Animator on a model nested under this object
                // is still found.
                if (_anim == null)
                {
                    _anim = GetComponentInChildren<Animator>();
                }
            }
            return _anim;
        }
    }

    public Renderer ren
    {
        get
        {
            if (_ren == null)
            {
                _ren = GetComponent<Renderer>();
            }
            return _ren;
        }
    }

    public Collider col
    {
        get
        {
            if (_col == null)
            {
                _col = GetComponent<Collider>();
            }
            return _col;
        }
    }

    public SphereCollider sphereCol
    {
        get
        {
            if (_sphereCol == null)
            {
                _sphereCol = GetComponent<SphereCollider>();
            }
            return _sphereCol;
        }
    }

    public BoxCollider boxCol
    {
        get
        {
            if (_boxCol == null)
            {
                _boxCol = GetComponent<BoxCollider>();
            }
            return _boxCol;
        }
    }
    #endregion
}
