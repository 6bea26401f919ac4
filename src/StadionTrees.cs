using UnityEngine;

/// <summary>
/// Tree layer: trees are recycled to the opposite end with a random texture, scale and gap. Does
/// nothing while QualityEnabler.EnableTrees is off.
/// </summary>
public class StadionTrees : MonoBehaviour, IBackgroundLayer {
	private const float LENGTH = 4.00f;
	
	public Texture[] txTree;
	int[] txIndexTree;
	/// <summary>
	/// Reordered in Awake by the tree_NN names, so each tree's gap sits at its own index.
	/// </summary>
	Transform[] tree;		// все деревянные спрайты
	float[] lengthTree;		// длина каждого дерева	
	/// <summary>
	/// Base sprite scale; each recycle picks a scale in [0.018, 0.022).
	/// </summary>
	float scale = 0.02f;
	Vector3 pos;
	
	// Use this for initialization
	void Awake() {
		useGUILayout = false;
		
		// !!!!! ВАЖНО !!!!! если будешь добавлять деревья то обязательно их расставляй по порядку номерами с двумя знаками
		// tree_01, tree_02, ..., tree_09, tree_10, ...
		
		GameObject[] objTree = GameObject.FindGameObjectsWithTag("StadionTree");
		tree = new Transform[objTree.Length];
		for (int i = 0; i < objTree.Length; i++) {
			tree[i] = objTree[i].transform;
		}
		
		exAtlas atlas = tree[0].GetComponent<exSprite>().atlas;
		int N = txTree.Length;
		txIndexTree = new int[N];
		for (int i = 0; i < N; i++) {
			txIndexTree[i] = atlas.GetIndexByName(txTree[i].name);
		}
		
		// длина между соседними позициями по оси X:
		// первые два разряда должны быть одинаковыми
		N = tree.Length;
		lengthTree = new float[N];
		Transform previous = null;
		for (int i = 0; i < N; i++) {
			Transform current;
			// first
			if (i < 10) {
				// Names must be tree_00, tree_01, ... with no gaps up to count-1; a missing name
				// makes Find return null and the .transform access throws.
				current = GameObject.Find("tree_0" + i).transform;
			} else {
				current = GameObject.Find("tree_" + i).transform;
			}
			tree[i] = current;
			if (i > 0) {
				// Gap from tree i-1 to tree i; it is negative if the scene places later-numbered
				// trees to the right.
				lengthTree[i] = previous.position.x - current.position.x;
			}
			previous = current;
		}
		// Index 0 has no predecessor, so it borrows the last gap.
		lengthTree[0] = lengthTree[N - 1];
		
		float camH = 1.8f * Camera.mainCamera.orthographicSize;
		float camX = Camera.mainCamera.transform.position.x;
		// Runs one forward pass at startup, recycling every tree already more than its gap left of
		// this x.
		float left = camX - camH;
		MoveForward(tree, txIndexTree, lengthTree, left);
	}
	
	public void InitPos() {
		// Shifts the whole row so the leftmost tree sits at x = -10.
		float min = 999999;
		
		for (int i = 0; i < tree.Length; i++) {
			if (min > tree[i].position.x) {
				min = tree[i].position.x;
			}
		}
		
		for (int i = 0; i < tree.Length; i++) {
			tree[i].Translate(-min - 10, 0, 0);
		}
	}
	
	public void UpdateLayer(float dx, float px) {
		if (!QualityEnabler.EnableTrees) return;
		
		if (dx > 0) {
			MoveForward(tree, txIndexTree, lengthTree, px);
		} else if (dx < 0) {
			MoveBack(tree, txIndexTree, lengthTree, px);
		}
	}
	
	// Перемещает объект в конец по оси
	void MoveForward(Transform[] obj, int[] index, float[] length, float px) {
		if (!QualityEnabler.EnableTrees) return;
		
		for (int i = 0; i < obj.Length; i++) {
			pos = obj[i].position;
			if (pos.x + length[i] < px) {
				float right = FindRight(obj, length);
				int j = Random.Range(0, index.Length);
				exSprite sprite = obj[i].GetComponent<exSprite>();
				sprite.SetSprite(sprite.atlas, index[j]);
				float sz = scale * (0.9f + 0.2f * Random.value);
				sprite.scale = new Vector2(sz, sz);
				// New gap = half the scaled sprite width plus 0.8 to 4.8 units; MoveBack uses 0.4
				// to 4.4.
				lengthTree[i] = sprite.width * sprite.scale.x * 0.5f + 
						LENGTH * (Random.value + 0.2f);
				
				pos.x = right + lengthTree[i];
			}
			obj[i].position = pos;
		}
	}
	
	// Перемещает объект в начало по оси
	void MoveBack(Transform[] obj, int[] index, float[] length, float px) {
		if (!QualityEnabler.EnableTrees) return;
		
		for (int i = 0; i < obj.Length; i++) {
			pos = obj[i].position;
			if (pos.x - length[i] > px) {
				float left = FindLeft(obj, length);
				int j = Random.Range(0, index.Length);
				exSprite sprite = obj[i].GetComponent<exSprite>();
				sprite.SetSprite(sprite.atlas, index[j]);
				float sz = scale * (0.9f + 0.2f * Random.value);
				sprite.scale = new Vector2(sz, sz);
				lengthTree[i] = sprite.width * sprite.scale.x * 0.5f + 
						LENGTH * (Random.value + 0.1f);
				
				pos.x = left - lengthTree[i];
			}
			obj[i].position = pos;
		}
	}
		
	// Находит правый край
	float FindRight(Transform[] obj, float[] length) {
		float max = obj[0].position.x + length[0];
		for (int i = 1; i < obj.Length; i++) {
			float pos = obj[i].position.x + length[i];
			if (max < pos) {
				max = pos;
			}
		}
		return max;
	}
	
	// Находит левый край
	float FindLeft(Transform[] obj, float[] length) {
		float min = obj[0].position.x - length[0];
		for (int i = 1; i < obj.Length; i++) {
			float pos = obj[i].position.x - length[i];
			if (min > pos) {
				min = pos;				
			}
		}
		return min;		
	}
}
