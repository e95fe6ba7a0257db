using UnityEngine;

/// <summary>
/// Gives each GameObject its own mesh: the first read of mesh on an instance copies the shared
/// mesh, or makes an empty one, and adds the instance ID to its name.
/// </summary>
public class UniqueMesh : MonoBehaviour
{
	[HideInInspector]
	private int ownerID;

	private MeshFilter _mf;
    /// <summary>
    /// Finds the MeshFilter once and adds one when none exists.
    /// </summary>
    private MeshFilter mf { get { return _mf = _mf ?? GetComponent<MeshFilter>() ?? gameObject.AddComponent<MeshFilter>(); } }

	protected Mesh mesh
    {
        get
        {
            // ownerID is not serialized, so it is 0 in every loaded or cloned instance and the
            // first read always makes a copy. Example: "Sphere" becomes "Sphere [1234]".
            bool owned = ownerID == gameObject.GetInstanceID();

            if (mf.sharedMesh == null || !owned)
            {
                ownerID = gameObject.GetInstanceID();
                mf.sharedMesh = _mesh = mf.sharedMesh != null ? Instantiate(mf.sharedMesh) as Mesh : new Mesh();

                _mesh.name = string.IsNullOrEmpty(_mesh.name) ? "Mesh [" + ownerID + "]" : _mesh.name + " [" + ownerID + "]";
            }

            return _mesh;
        }
	}

	private Mesh _mesh;
}
