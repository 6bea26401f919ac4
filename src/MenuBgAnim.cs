/*
 * Runs the main menu background: ModelSheme clips, a play button and a record counter drawn onto a
 * skinned border. Awake takes clips by fixed index (0 explosion, 3 border, 4 button model, 5
 * button root) and hooks animation events. UpdateProgress turns the survival record into one mesh
 * built from digit and letter glyph meshes, skins it to two bones and appends it to the border's
 * skinned mesh as a second submesh. OnShow activates everything and plays an opening animation.
 * The menu is scaled in and positioned for the camera aspect on the fourth Update after showing,
 * or at once when mid-start is chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBgAnim : MonoBehaviour, IAnimEventListener
	{
		private const string ANIM_NAME_START 			= "start";
		private const string ANIM_EVENT_SHOWED			= "showed";
		
		[SerializeField]
		private ModelSheme[] 	animClips;
		[SerializeField]
		private Digit 			recordText;
		[SerializeField]
		private exSprite 		recordMLetter;

		private Mesh			recordBorderMesh;

		private ModelSheme border;
		private ModelSheme explosion;
		private ModelSheme buttonRoot;
		private ModelSheme buttonModel;
		private MainMenuPlayButton button;
	
		public GameObject back;

		//this is a hackjob for the first play
		private int		updateCounter;	
		private bool	onShow;
		private bool	firstPlay				= true;
		
		public MenuBackState state
		{
			get;
			private set;	
		}

		public static MenuBgAnim Instance
		{
			get;
			private set;	
		}

		
		private void Awake()
		{
			Instance 				= this;
			transform.localScale	= Vector3.zero;
			animClips[2].AddEvent(ANIM_EVENT_SHOWED, ANIM_NAME_START, this);
			explosion				= animClips[0];
			// Sets buttonModel, which the next lines parent under the button root.
			InitButton();
			
			buttonRoot 				= animClips[5];
			buttonRoot.AddObjectToParent(buttonModel.transform, 0);
			border					= animClips[3];
			border.AddEvent("afterStart", "start", this);
			border.AddEvent("afterMidStart", "midStart", this);
		}

		private void Start()
		{
			UpdateProgress();
		}

		public void UpdateProgress()
		{	
			int recordInt = LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0);
			
			// No record: hides the counter, the letter and border named objects 2 to 4.
			if (recordInt <= 0)
			{
				recordText.gameObject.SetActiveRecursively(false);
				recordMLetter.gameObject.SetActiveRecursively(false);
				
				border.GetNamedObjects()[2].gameObject.SetActiveRecursively(false);
				border.GetNamedObjects()[3].gameObject.SetActiveRecursively(false);
				border.GetNamedObjects()[4].gameObject.SetActiveRecursively(false);
				
				return;
			}
			
			// recordText is destroyed after the first build, so later calls with a record stop
			// here and the merged mesh stays as built.
			if (recordText != null)
			{
				recordText.gameObject.SetActiveRecursively(true);
				recordMLetter.gameObject.SetActiveRecursively(true);
				
				border.GetNamedObjects()[2].gameObject.SetActiveRecursively(true);
				border.GetNamedObjects()[3].gameObject.SetActiveRecursively(true);
				border.GetNamedObjects()[4].gameObject.SetActiveRecursively(true);
			}
			else return;

			recordText.SetNumber (1);

			MeshFilter mf = recordText.GetComponent<MeshFilter>();
			Renderer r = recordText.GetComponent<Renderer>();
			
			Mesh sharedMesh = mf.sharedMesh;
			string str = recordInt.ToString();
			
			List<Vector3> verts = new List<Vector3>(str.Length * 4);
			List<Vector2> uvs = new List<Vector2>(verts.Count);
			List<Color32> colors = new List<Color32>(verts.Count);
			List<int> indices = new List<int>(verts.Count);
			
			int[] triangles = sharedMesh.triangles;
			int startVertIndex = 0;			
			float offset = 0f;
			
			// Makes one pass per digit plus a last one for the letter mesh; a record of 25 makes
			// three glyphs.
			for (int j = 0, jm = (str.Length + 1); j < jm; j++)
			{
				Mesh charMeshData = sharedMesh;
				if (j < str.Length)
				{
					// The digit's mesh is read from sharedMesh after recordText.SetNumber has set
					// it.
					int number = int.Parse(str[j].ToString());
					recordText.SetNumber (number, false);
				}
				else
				{
					MeshFilter letterMf = recordMLetter.GetComponent<MeshFilter>();
					charMeshData = letterMf.sharedMesh;
				}

				Vector3[] charVerts = charMeshData.vertices;

				float maxX = float.MinValue;
				
				for (int i = 0, im = charVerts.Length; i < im; i++)
				{
					Vector3 vert = charVerts[i];
					if (maxX < vert.x) maxX = vert.x;
					vert.x += offset;
					charVerts[i] = vert;
				}
				
				// offset grows by each glyph's largest x, placing glyphs side by side; maxima 0.4
				// and 0.3 start the third glyph at 0.7.
				offset += maxX;
				
				for (int i = 0, im = triangles.Length; i < im; i++)
				{
					triangles[i] += startVertIndex;
				}
				
				startVertIndex = charVerts.Length;
				
				verts.AddRange(charVerts);
				uvs.AddRange(charMeshData.uv);
				colors.AddRange(charMeshData.colors32);
				indices.AddRange(triangles);
			}
			
			// Glyph materials are read before their objects are destroyed and later serve the
			// record submesh.
			Material[] numMaterials = r.sharedMaterials;
			
			Digit.Destroy(recordText.gameObject);
			exSprite.Destroy(recordMLetter.gameObject);

			Transform recordBorderSK = border.GetNamedObjects()[2].transform;
			SkinnedMeshRenderer skinRend = recordBorderSK.GetComponent<SkinnedMeshRenderer>();
			BoneWeight[] weights = new BoneWeight[verts.Count];
			
			Mesh recordBorderMeshBuffer = skinRend.sharedMesh;

			Matrix4x4[] borderBindposes = recordBorderMeshBuffer.bindposes;
			// The record mesh copies the digit mesh and takes the border's bindposes, so it can be
			// skinned to the same bones.
			Mesh borderMirrorMesh = (Mesh)GameObject.Instantiate(sharedMesh);
			borderMirrorMesh.bindposes = borderBindposes;
			
			Matrix4x4 mirrorTransfom;
			mirrorTransfom = new Matrix4x4 ();
			// Its bottom row (0.075, 0.0065, 0, 1) makes MultiplyPoint divide each point by 1 +
			// 0.075x + 0.0065y; e.g. a point at x = 1, y = 0 shrinks by 1.075.
			mirrorTransfom.SetColumn (0, new Vector4 (1.0f, 0.0f, 0.0f, 0.075f));
			mirrorTransfom.SetColumn (1, new Vector4 (0.0f, 1.0f, 0.0f, 0.0065f));
			mirrorTransfom.SetColumn (2, new Vector4 (0.0f, 0.0f, 1.0f, 0.0f));
			mirrorTransfom.SetColumn (3, new Vector4 (0.0f, 0.0f, 0.0f, 1.0f));
			
			Transform borderMirrorBone = border.GetNamedObjects()[1].transform;						
			Matrix4x4 boneTransform;
			boneTransform = new Matrix4x4 ();
			// Points are then rotated by -4 degrees and moved 0.95 down via boneTransform.
			boneTransform.SetTRS (new Vector3 (0, -0.95f, -0f), Quaternion2DHelper.RotationWithDegrees (-4f), Vector3.one);

			for (int i = 0; i < verts.Count; i++)
			{
				Vector3 v = verts[i];
				BoneWeight bw = new BoneWeight();
				bw.boneIndex0 = 0;
				bw.boneIndex1 = 1;

				// Upper vertices split weight evenly between bones 0 and 1; lower ones lean 0.25
				// and 0.75 towards bone 1.
				if (v.y > 0f)
				{
					bw.weight0 = 0.5f;
					bw.weight1 = 0.5f;
				}
				else
				{
					bw.weight0 = 0.25f;
					bw.weight1 = 0.75f;
				}

				// Shifting by half the total width centres the glyph row on x = 0 before the
				// transforms.
				v.x -= offset * 0.5f;

				verts[i] = boneTransform.MultiplyPoint(mirrorTransfom.MultiplyPoint(v));

				weights[i] = bw;
			}
			
			borderMirrorMesh.vertices = verts.ToArray();
			borderMirrorMesh.boneWeights = weights;
			
			borderMirrorMesh.uv = uvs.ToArray();
			borderMirrorMesh.colors32 = colors.ToArray();
			borderMirrorMesh.triangles = indices.ToArray();			
			borderMirrorMesh.RecalculateBounds();
			
			Vector3[] vertsRes = borderMirrorMesh.vertices;
			float centerX = borderMirrorMesh.bounds.center.x;
			
			for (int i = 0, im = vertsRes.Length; i < im; i++)
			{
				Vector3 vert = vertsRes[i];
				vert.x -= centerX;
				vertsRes[i] = vert;
			}

			borderMirrorMesh.vertices = vertsRes;			
			
			// Submesh 0 is the border mesh and submesh 1 the record, matching the order of mats:
			// border materials, then glyph materials.
			Mesh[] baseMeshes = {
				recordBorderMeshBuffer,
				borderMirrorMesh
			};
			
			List<Material> mats = new List<Material>();
			mats.AddRange (skinRend.sharedMaterials);
			mats.AddRange (numMaterials);//add material;
			
			
			List<Vector3> vertsBuffer = new List<Vector3>();
			List<Vector2> uvsBuffer = new List<Vector2>();
			List<BoneWeight> boneWsBuffer = new List<BoneWeight>();
			List<Color32> colsBuffer = new List<Color32>();
			
			
			for (int i = 0, im = baseMeshes.Length; i < im; i++)
			{
				vertsBuffer.AddRange(baseMeshes[i].vertices);
				uvsBuffer.AddRange(baseMeshes[i].uv);
				boneWsBuffer.AddRange(baseMeshes[i].boneWeights);
				
				Color32[] cols = baseMeshes[i].colors32;
				// A mesh without colors gets zeroed ones, so every buffer stays as long as the
				// vertex buffer.
				if (cols == null || cols.Length == 0)
				{
					cols = new Color32[baseMeshes[i].vertexCount];
				}
				colsBuffer.AddRange(cols);
			}
			
			Mesh.Destroy(borderMirrorMesh);

			//get verts in the baked model
			recordBorderMesh					= new Mesh();
			recordBorderMesh.vertices			= vertsBuffer.ToArray();
			recordBorderMesh.uv					= uvsBuffer.ToArray();
			recordBorderMesh.boneWeights		= boneWsBuffer.ToArray();
			recordBorderMesh.colors32			= colsBuffer.ToArray();
			recordBorderMesh.subMeshCount 		= baseMeshes.Length;

			int vertOffset = 0;

			for (int i = 0, im = baseMeshes.Length; i < im; i++)
			{
				// Each mesh's indices are shifted by the vertex count of the meshes before it, so
				// the record's indices start after the border's vertices.
				int[] ind = baseMeshes[i].triangles;
				
				for (int j = 0, jm = ind.Length; j < jm; j++)
				{
					ind[j] += vertOffset;
				}
				
				vertOffset += baseMeshes[i].vertexCount;
				
				recordBorderMesh.SetTriangles(ind, i);
			}

			recordBorderMesh.bindposes 	= recordBorderMeshBuffer.bindposes;
			skinRend.sharedMesh 		= recordBorderMesh;
			skinRend.sharedMaterials 	= mats.ToArray();
		}
		
		private void OnDestroy()
		{
			Mesh.Destroy(recordBorderMesh);
		}
		
		private void Update()
		{	
			if (firstPlay && onShow)
			{
				updateCounter ++;
				if (updateCounter > 3)
				{
					InitMenu();
				}
			}			
		}
		
		/// <summary>
		/// Only MidStart changes the clip name, to midStart, and scales the menu in at once; any
		/// other state plays start. Every clip is stopped and restarted.
		/// </summary>
		public void SetAnimState(MenuBackAnimState menuState)
		{
			string animName = ANIM_NAME_START;

			switch (menuState)
			{
			case(MenuBackAnimState.MidStart):
				animName = "midStart";
				InitMenu();
				break;
			}
			
			for (int i = 0, im = animClips.Length; i < im; i++)
			{
				ModelSheme ms = animClips[i];
				ms.CurAnimStop();
				ms.Play(animName);	
			}

		}

		private void InitMenu()
		{
			transform.localScale = Vector3.one;
			firstPlay = false;
			SetPositions();
		}

		private void InitButton()
		{
			if (button == null)
			{
				buttonModel = animClips[4];
				button	= buttonModel.GetComponent<MainMenuPlayButton>();
			}
		}

		internal void OnShow()
		{
			onShow = true;
			gameObject.SetActiveRecursively(true);
			// With no record, hides again the record parts that the line above woke.
			if (recordText != null && LevelLoader.Instance.GetLevelProgress(Constants.LevelPack.SURVIVAL, 0) <= 0)
			{
				UpdateProgress();
			}
			button.Show();

			// An aspect below 1.4, such as 4:3 at 1.33, hides explosion named objects 1 to 5.
			if (Camera.allCameras[0].aspect < 1.4f)
			{
				Transform[] explosionParts = explosion.GetNamedObjects();
				for (int i = 1; i < 6; i++)
				{
					explosionParts[i].gameObject.SetActiveRecursively(false);
				}	
			}
			

			if (MainMenuStats.MainComics)
			{
				SetAnimState(MenuBackAnimState.MidStart);
			}
			else
			{
				SetAnimState(MenuBackAnimState.Start);
			}
		}
		
		/// <summary>
		/// xSize is half the visible width. The background moves left by up to 15% of it as aspect
		/// goes from 4:3 to 16:9: the factor is 0 at 4:3 and 1 at 16:9, giving x = -0.15 × xSize.
		/// </summary>
		public void SetPositions()
		{
			Camera cam = Camera.allCameras[0];

			float xSize = cam.orthographicSize * cam.aspect;
			
			float camXOffset = xSize - 5.7f;
			
			float maxAspect = 16f / 9f;
			float minAspect = 4f / 3f;
			
			float interval = maxAspect - minAspect;
			
			Vector3 backPos = this.transform.position;
			backPos.x = xSize * -0.15f * (1f - (maxAspect - cam.aspect) / interval);
			this.transform.position = backPos;
			
			
			Vector3 rootPos = this.transform.position;
			// The button root gets x = xSize − 5.7, y = -0.45 × orthographicSize, and a z 6 units
			// lower than the background's.
			rootPos.x = camXOffset;
			rootPos.y = cam.orthographicSize * -0.45f;
			rootPos.z = backPos.z - 6f;
			
			buttonRoot.transform.position = rootPos;
		}
		
		internal void OnHide(bool gcControl = true)
		{
			gameObject.SetActiveRecursively(false);
			InitButton();
			button.Hide();
			
			
		}

		#region INTERFACE METHODS
		
		public void AnimEvent(string eventName, ModelSheme mdScheme)
		{
			// Any event from the border, afterStart or afterMidStart, switches it to windMove;
			// events from other clips change nothing.
			if (mdScheme == border)
			{
				border.CurAnimStop();
				border.Play("windMove");
				return;
			}
	
			switch (eventName)
			{
			case (ANIM_EVENT_SHOWED):
				break;
				
			}
		}
		
		public void AnimCycleEvent(string animName, ModelSheme mdScheme)
		{
			
		}
		
		#endregion
	}
