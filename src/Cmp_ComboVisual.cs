/*
 * Draws a number as a row of digit quads built from a one-character template mesh, and runs the
 * combo and coin animations around it. The first Initialize caches the template's vertices, UVs
 * and triangles from the FrameScaler on the main model's first named object, and registers for the
 * events that end the number and coin animations. UpdateComboNumber and UpdateCoinNumber each play
 * an animation and rewrite that same mesh through UpdateNumMesh. The end of the coin animation
 * frees the combo object.
 */
using UnityEngine;

public class Cmp_ComboVisual : ComponentBase, IAnimEventListener {
	private const string EVENT_NUMBER_END = "numberEnd";
	private const string EVENT_END = "end";
	private const string ANIM_MAIN_NUMBER = "number";
	private const string ANIM_MAIN_IDLE = "idle";
	private const string ANIM_MAIN_COIN = "coin";
	private const string ANIM_LIGHT_ROLL = "roll";
	private const string ANIM_NUMBREAK_BREAK = "break";
	private const string ANIM_LEAF_SHOWUP = "showUp";
	private const float U_OFFSET = 0.2f;

	[SerializeField] private Combo combo;
	[SerializeField] private ModelSheme mdlMain;
	[SerializeField] private ModelSheme mdlLight;
	[SerializeField] private ModelSheme mdlNumBreak;
	[SerializeField] private ModelSheme mdlLeaf;
	[SerializeField] private ParticleSystem pEffect;

	
	private FrameScaler comboScaler;
	private Mesh comboMesh;
	private Vector3[] comboMeshVrtx;
	private Vector2[] comboMeshUV;
	private int[] comboTris;
	private Vector3[] bufferMeshVrtx;
	private Vector2[] bufferMeshUV;
	private int[] bufferTris;
	private float charWidth;
	private Transform selfTransform;

	/// <summary>
	/// The firstInit branch must run on the first call, because selfTransform and the cached
	/// template arrays are used below and by UpdateNumMesh. The rest runs on every call to reset a
	/// reused object.
	/// </summary>
	public override void Initialize (bool firstInit) {
		if (firstInit) {
			mdlMain.AddEvent(EVENT_NUMBER_END, ANIM_MAIN_NUMBER, this);
			mdlMain.AddEvent(EVENT_END, ANIM_MAIN_COIN, this);

			Transform[] objs = mdlMain.GetNamedObjects();
			comboScaler = objs[0].GetComponent<FrameScaler>();
			mdlLeaf.transform.parent = objs[1];
			mdlLeaf.transform.localScale = new Vector3(1f, 1f, 1f);

			comboMesh = comboScaler.GetMesh();
			comboMeshVrtx = comboMesh.vertices;
			comboMeshUV = comboMesh.uv;
			comboTris = comboMesh.triangles;

			bufferMeshVrtx = new Vector3[comboMeshVrtx.Length];
			bufferMeshUV = new Vector2[comboMeshUV.Length];
			bufferTris = new int[comboTris.Length];

			// Width of one glyph, read before the mesh is ever rewritten; it is the horizontal
			// step between digits.
			charWidth = comboMesh.bounds.size.x;
			comboScaler.UpdateMeshData();

			selfTransform = transform;
		}
		Vector3 pos = selfTransform.position;
		pos.z = 10f;
		selfTransform.position = pos;
		mdlLight.Play(ANIM_LIGHT_ROLL);
		mdlLeaf.gameObject.active = false;
	}

	public void UpdateComboNumber(int as_iComboNumbers) {
		mdlMain.Play(ANIM_MAIN_NUMBER);
		if (as_iComboNumbers > 1) {
			mdlNumBreak.Play(ANIM_NUMBREAK_BREAK);
		}
		if (as_iComboNumbers == 3) {
			mdlLeaf.gameObject.active = true;
			mdlLeaf.Play(ANIM_LEAF_SHOWUP);
		}
		// The shown value is one above the argument, so UpdateComboNumber(3) shows the digit 4
		// along with the leaf.
		UpdateNumMesh(as_iComboNumbers + 1, ref comboMesh);
		comboScaler.UpdateMeshData();
	}

	public void UpdateCoinNumber(int as_iNumbers) {
		mdlMain.Play(ANIM_MAIN_COIN);
		UpdateNumMesh(as_iNumbers, ref comboMesh);
		comboScaler.UpdateMeshData();
	}

	private void UpdateNumMesh (int number, ref Mesh msh) {
		string strNum = number.ToString();
		int symbolCount = strNum.Length;
		// Buffers hold four vertices and six indices per digit and are rebuilt only when the digit
		// count changes, so going from 9 to 10 reallocates but 10 to 11 does not.
		if (bufferMeshVrtx.Length / 4 != symbolCount) {
			int newLen = symbolCount * 4;
			bufferMeshVrtx = new Vector3[newLen];
			bufferMeshUV = new Vector2[newLen];
			bufferTris = new int[symbolCount * 6];
		}
		for (int i = 0, lenI = symbolCount; i < lenI; i++) {
			char curSymbol = strNum[i];
			Vector2 UVOffset = GetCharUVOffset(curSymbol);
			// Each digit moves right by one glyph width and the whole row moves left by half its
			// width: two digits with charWidth 1 get offsets -1 and 0.
			Vector3 localOffset = new Vector3 (i * charWidth - charWidth * symbolCount * 0.5f, 0f, 0f);
			for (int j = 0, lenJ = comboMeshVrtx.Length; j < lenJ; j++) {
				bufferMeshVrtx[i * lenJ + j] = comboMeshVrtx[j] + localOffset;
				bufferMeshUV[i * lenJ + j] = comboMeshUV[j] + UVOffset;
			}
			for (int j = 0, iOffset = comboMeshVrtx.Length, lenJ = comboTris.Length; j < lenJ; j++) {
				// Indices are shifted by the copy's first vertex, so with a four-vertex template
				// digit 1's indices are raised by 4.
				bufferTris[i * lenJ + j] = comboTris[j] + i * iOffset;
			}
		}
		// Clearing first drops the old triangles, so they cannot point past a shorter vertex array
		// when the digit count falls.
		msh.Clear();
		msh.vertices = bufferMeshVrtx;
		msh.uv = bufferMeshUV;
		msh.triangles = bufferTris;
	}
	
	/// <summary>
	/// Column offset is the digit modulo 5 times U_OFFSET, and digits 5 to 9 also shift V by -0.25,
	/// so '7' gives (0.4, -0.25). Every other character, '0' and '-' included, gets (0, 0).
	/// </summary>
	private Vector2 GetCharUVOffset (char c) {
		Vector2 offset;
		offset = new Vector2();
		offset.x = 0f;
		switch (c) {
		case '5': case '6': case '7': case '8': case '9':
			offset.y = -0.25f;
			break;
		}
		switch (c) {
		case '1': case '6':
			offset.x = U_OFFSET;
			break;
		case '2': case '7':
			offset.x = 2 * U_OFFSET;
			break;
		case '3': case '8':
			offset.x = 3 * U_OFFSET;
			break;
		case '4': case '9':
			offset.x = 4 * U_OFFSET;
			break;
		}
		return offset;
	}
	
	#region IAnimEventListener implementation
	public void AnimEvent (string eventName, ModelSheme mdScheme) {
		switch (eventName) {
		case EVENT_NUMBER_END:
			mdlMain.Play(ANIM_MAIN_IDLE);
			break;
		case EVENT_END:
			PlayObjectStorage.GetInstance().DeactivatePlayObject(combo);
			ParticleEffectManager.EmitParticle(pEffect, 10, selfTransform.position);
			break;
		default:
			break;
		}
	}

	public void AnimCycleEvent (string animName, ModelSheme mdScheme) {}
	#endregion

	/// <summary>
	/// Releases the mesh this component has been rewriting in place.
	/// </summary>
	void OnDestroy () {
		Destroy(comboMesh);
	}
}
