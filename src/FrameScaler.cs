/*
 * Scales a mesh's vertices per axis by three serialized factors, rewriting them only when the
 * scale or the source vertices change. Without a FrameManager it scales a clone of its own mesh;
 * with one, it scales the manager's current sprite frame vertices into the shared sprite mesh.
 * ModuleAwake must run before ModuleUpdate.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class FrameScaler : MonoBehaviour
{
	public const string X_NAME = "frs_scaleX";
	public const string Y_NAME = "frs_scaleY";
	public const string Z_NAME = "frs_scaleZ";
	
	[SerializeField]
	private float frs_scaleX;
	
	[SerializeField]
	private float frs_scaleY;
	
	[SerializeField]
	private float frs_scaleZ;
	
	private Vector3 prevScale;
	
	private Vector3[] baseVrtx;
	
	private Vector3[] buffer;
		
	private Mesh msh;
	
	[SerializeField]
	private FrameManager frm;

	private bool meshCreated;
	
	//Использование анимаций с несколькими данными вершин каждый кадр
	//Инициализация в Awake
	public void ModuleAwake()
	{
		frs_scaleX = 1;
		frs_scaleY = 1;
		frs_scaleZ = 1;
		
		// Differs from the initial (1, 1, 1), so the first ModuleUpdate reaches UpdateVertex.
		prevScale = new Vector3(-1, -1, -1);
		
		MeshFilter mf = ((MeshFilter)GetComponent(typeof(MeshFilter)));
		msh = mf.sharedMesh;
		meshCreated = false;
		
		if (frm == null)
		{
			msh = (Mesh)Instantiate(mf.sharedMesh);
			mf.sharedMesh = msh;
			meshCreated = true;
		}
		
		baseVrtx = msh.vertices;
		
		buffer = new Vector3[baseVrtx.Length];
		
		transform.localScale = new Vector3(1, 1, 1);
	}
	
	public void ModuleUpdate()
	{
		Vector3 scl = new Vector3(frs_scaleX, frs_scaleY, frs_scaleZ);
		
		// Vertices are rewritten when the scale changes or the FrameManager shows another frame.
		if (scl == prevScale && (frm == null || baseVrtx == frm.curFrmVrtx)) 
		{
			return;
		}
		prevScale = scl;
		
		UpdateVertex();	
	}
	
	private void UpdateVertex()
	{
		if (frm != null)
		{
			baseVrtx = frm.curFrmVrtx;
			
			// No sprite frame is shown, so the mesh is left as it is.
			if (baseVrtx == null)
			{
				return;
			}
		}
		
		for(int i = 0, im = baseVrtx.Length; i < im; i++)
		{
			Vector3 v = baseVrtx[i];
			// e.g. vertex (1, 2, 0) with scales (2, 1, 1) becomes (2, 2, 0).
			v = new Vector3(frs_scaleX * v.x, frs_scaleY * v.y, frs_scaleZ * v.z);
			buffer[i] = v;
		}
		
		msh.vertices = buffer;
	}
	
	public void SetFrameManager(FrameManager frmManager)
	{
		frm = frmManager;
	}
	
	public void SetAnimValue(Vector3 scl)
	{
		frs_scaleX = scl.x;
		frs_scaleY = scl.y;
		frs_scaleZ = scl.z;
	}

	public void Reset()
	{
		SetAnimValue(Vector3.one);
	}
	
	/// <summary>
	/// Rebinds to the MeshFilter's current mesh, detaches from the FrameManager and marks the mesh
	/// as owned, so OnDestroy destroys it.
	/// </summary>
	public void UpdateMeshData()
	{
		msh = GetComponent<MeshFilter>().sharedMesh;
		
		baseVrtx = msh.vertices;
		
		if (buffer.Length != baseVrtx.Length)
		{
			buffer = new Vector3[baseVrtx.Length];	
		}
		
		frm = null;
		meshCreated = true;
	}
	
	public Mesh GetMesh()
	{
		return msh;
	}
	
	private void OnDestroy()
	{
		if (meshCreated)
		{
			Mesh.Destroy(msh);	
		}
	}
}
