/*
 * Parallax sky layer. Tagged clouds drift by dx scaled with their depth, and a cloud leaving the
 * range around px is recycled to the other end with a fresh height and size. Forward recycling
 * also gives a new depth and speed. One relict cloud moves at the base speed; when it passes px
 * going forward it jumps ahead and takes the next image from a shuffled queue. Awake needs at
 * least one tagged cloud.
 */
using UnityEngine;

public class StadionSky : MonoBehaviour, IBackgroundLayer {
	private const float SPEED = 25 / 1000.000f;
	private const float LENGTH = 20;
	private const float HEIGHT = 2.3f;
	private const float SCALE = 0.02f;
		
	[SerializeField] Texture[] txRelictCloud;
	[SerializeField] Transform relictCloud;
	exSprite relictCloudSprite;
	int[] txIndexRelictCloud;
	float[] speedCloud;
	Transform[] cloud;
	float defaultCloudY;
	float defaultCloudZ;
	Vector3 pos;
	
	float w;
	int[] ixQueue;
	int ixQueueIx;
	int n;
	
	void Awake() {
		useGUILayout = false;
		w = 1.8f * Camera.mainCamera.orthographicSize;
		
		GameObject[] objCloud = GameObject.FindGameObjectsWithTag("StadionCloud");
		cloud = new Transform[objCloud.Length];
		speedCloud = new float[objCloud.Length];
		defaultCloudY = objCloud[0].transform.position.y;
		defaultCloudZ = objCloud[0].transform.position.z;
		
		float dist = 0;
		for (int i = 0; i < objCloud.Length; i++) {
			cloud[i] = objCloud[i].transform;
			pos = cloud[i].position;
			
			float r = Random.value;
			// Values under 0.6 are lifted by 0.6, so r ends up in [0.6, 1.2).
			if (r < 0.6f) r += 0.6f;
			float dz = Random.value * 0.75f;
			// Deeper clouds are smaller and slower: dz 0.5 gives c 0.25, scale 0.009 and speed
			// 0.00625.
			float c = (1f - dz) * (1f - dz);
			
			pos.z = defaultCloudZ + dz;
			pos.y += r * HEIGHT;
			// dist is cumulative, so cloud i moves right by the sum of i+1 random steps of 12 to
			// 24 units each.
			dist += r * LENGTH * 1.0f;
			pos.x += dist;
			exSprite sprite = cloud[i].GetComponent<exSprite>();
			float sz = SCALE * (c + 0.2f);
			// The negative x scale mirrors every cloud horizontally.
			sprite.scale = new Vector2(-sz, sz);
			
			cloud[i].position = pos;
			speedCloud[i] = c * SPEED;
		}
		
		// relict cloud
		
		relictCloudSprite = relictCloud.GetComponent<exSprite>();
		// Relict images are looked up by texture name in the first cloud's atlas.
		exAtlas atlas = cloud[0].GetComponent<exSprite>().atlas;
		n = txRelictCloud.Length;
		txIndexRelictCloud = new int[n];
		for (int i = 0; i < n; i++) {
			txIndexRelictCloud[i] = atlas.GetIndexByName(txRelictCloud[i].name);
		}
		
		ixQueue = new int[n];
		for (int i = 0; i < n; i++) ixQueue[i] = i;
		// n random pair swaps shuffle the image queue, which stays a permutation of 0..n−1.
		for (int i = 0; i < n; i++) {
			// The upper bound is exclusive for ints, so n lets every queue slot be chosen for a swap.
			int ix1 = Random.Range(0, n);
			int ix2 = Random.Range(0, n);
			int a = ixQueue[ix1];
			int b = ixQueue[ix2];
			ixQueue[ix2] = a;
			ixQueue[ix1] = b;
		}
	}
	
	public void UpdateLayer(float dx, float px) {
		// floating
		for (int i = 0; i < cloud.Length; i++) {
			pos = cloud[i].position;
			pos.x -= dx * speedCloud[i];
			cloud[i].position = pos;
		}
		
		// Recycling follows the scroll sign, so dx of 0 neither moves nor recycles any cloud.
		if (dx > 0) {
			MoveForward(cloud, px);
		} else if (dx < 0) {
			MoveBack(cloud, px);
		}
		
		// relict cloud
		
		pos = relictCloud.position;
		pos.x -= dx * SPEED;
		
		if (dx > 0) {
			if (pos.x < px) {
				// The queue index advances by one per recycle.
				ixQueueIx++;
				if (ixQueueIx >= n) {
					ixQueueIx = 0;
				}
				relictCloudSprite.SetSprite(relictCloudSprite.atlas, 
						txIndexRelictCloud[ixQueue[ixQueueIx]]);
				float sz = SCALE * (0.90f + 0.20f * Random.value);
				relictCloudSprite.scale = new Vector2(-sz, sz);
				// The relict cloud only wraps while scrolling forward. It jumps twice LENGTH, 40
				// units, with a new height in [defaultCloudY, defaultCloudY + 2.3).
				pos.x += LENGTH * 2.0f;
				pos.y = defaultCloudY + Random.value * HEIGHT;
			}
		}
		
		relictCloud.position = pos;
	}
	
	// Перемещает объект в конец по оси
	void MoveForward(Transform[] obj, float px) {
		// A cloud whose x + LENGTH is left of px is moved to the current right edge. FindRight
		// runs for each recycled cloud and sees clouds already moved, so several recycled in one
		// call line up LENGTH apart.
		for (int i = 0; i < obj.Length; i++) {
			pos = obj[i].position;
			if (pos.x + LENGTH < px) {
				float right = FindRight(obj, LENGTH);
				exSprite sprite = obj[i].GetComponent<exSprite>();
				
				float dz = Random.value * 0.75f;
				float c = (1f - dz) * (1f - dz);
				float sz = SCALE * (c + 0.2f);
				sprite.scale = new Vector2(-sz, sz);
				
				pos.x = right;
				pos.y = defaultCloudY + Random.value * HEIGHT;
				pos.z = defaultCloudZ + dz;
				speedCloud[i] = c * SPEED;			
			}
			obj[i].position = pos;
		}
	}
	
	// Перемещает объект в начало по оси
	void MoveBack(Transform[] obj, float px) {
		// Mirror of MoveForward for backward scrolling, but only x, y and scale change. Depth and
		// speed keep their values, and scale falls in 0.018 to 0.022 regardless of depth.
		for (int i = 0; i < obj.Length; i++) {
			pos = obj[i].position;
			if (pos.x - LENGTH > px) {
				float left = FindLeft(obj, LENGTH);
				exSprite sprite = obj[i].GetComponent<exSprite>();
				float sz = SCALE * (0.90f + 0.20f * Random.value);
				sprite.scale = new Vector2(-sz, sz);
				
				pos.x = left;
				pos.y = defaultCloudY + Random.value * HEIGHT;
			}
			obj[i].position = pos;
		}
	}

	// Находит правый край
	float FindRight(Transform[] obj, float length) {
		float max = w;
		// Every cloud can raise the right edge; the floor is w.
		for (int i = 0; i < obj.Length; i++) {
			float pos = obj[i].position.x + length;
			if (max < pos) {
				max = pos;
			}
		}
		return max;
	}
	
	// Находит левый край
	float FindLeft(Transform[] obj, float length) {
		// Returns the smallest x − length over the clouds, starting from cloud 0.
		float min = obj[0].position.x - length;
		for (int i = 1; i < obj.Length; i++) {
			float pos = obj[i].position.x - length;
			if (min > pos) {
				min = pos;				
			}
		}
		return min;		
	}
}
