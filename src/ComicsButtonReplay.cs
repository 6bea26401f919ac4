/*
 * A button that, when clicked, fans out one index button per comic and folds them back again. Show
 * places it near the bottom of the camera view, registers it with the button listener, creates the
 * index buttons on the first call and gives each one its folded and spread positions. Click then
 * toggles between expanded and folded, and PushOut does the folding for Click, Out and Hide. The
 * expanded flag is the shared state: Show returns early while it is set, and Hide folds before
 * force-hiding the index buttons and deactivating the object.
 */
using UnityEngine;

public class ComicsButtonReplay : BoxButton {

	/// <summary>
	/// Per-button spacing along x. Because it is negative, spread index buttons land to the left of
	/// the folded point, and Show shifts this button right by half the total spread.
	/// </summary>
	private const float DISTANCE = -1.6f;
	private const float Z_OFFSET_INDEX_BUT = 0.02f;
	const float Z_OFFSET = 20;

	[SerializeField] private ComicsButtonIndex comicsButtonIndexPref; 
	[SerializeField] private exSprite sprite;
	
	private Interpolator movieInterpolator;
	private ComicsButtonIndex[] comicsButtonIndexArray;
	private int spriteDefoultIdx;
	private Transform spriteShadow;
	private Vector3 spriteShadowPosInit;

	
	private bool expanded = false;

	#region UNITY

    void Awake() {
        // Moves the box offsets back by half the size. For example, width 2 and offset_x 0 give
        // offset_x -1.
        offset_x -= width * 0.5f;
        offset_y -= height * 0.5f;

		// Out and PushOut use this index to restore the idle frame after Down swaps in the pushed
		// frame.
		spriteDefoultIdx = sprite.index;
		spriteShadow = transform.FindChild("Shadow");
		spriteShadowPosInit = spriteShadow.localPosition;

		movieInterpolator = sprite.GetComponent<Interpolator>();

		expanded = false;
	}
	#endregion

	#region OVERRIDE

	public override void Down() {
		SetMovieSprite(sprite.atlas.GetIndexByName("movie_pushed"));
		transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

	public override void Click() {
		// A click while expanded folds everything. Otherwise it shows every index button, plays
		// the ShowUp animation of the movie sprite and resets the pressed scale.
		if (expanded) {
			PushOut();
		} else {
			// Relies on Show having filled the array.
			for(int i = 0, l = comicsButtonIndexArray.Length; i < l; i++) {
				comicsButtonIndexArray[i].ShowUp();
			}
			movieInterpolator.SetState(InterpolationState.ShowUp);
			movieInterpolator.Play();
			expanded = true;
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
    }

    public override void Out() {
		// Leaving the button while expanded also folds the index buttons; it does more than reset
		// the pressed look.
		if (expanded) {
			PushOut();
		} else {
			SetMovieSprite(spriteDefoultIdx);
			transform.localScale = new Vector3(1f, 1f, 1f);
		}
    }


	private void PushOut() {
		SetMovieSprite(spriteDefoultIdx);
		movieInterpolator.SetState(InterpolationState.Hide);
		movieInterpolator.Play();
		transform.localScale = new Vector3(1f, 1f, 1f);
		for(int i = 0, l = comicsButtonIndexArray.Length; i < l; i++) {
			comicsButtonIndexArray[i].Hide();
		}
		expanded = false;
	}

    #endregion

    #region PUBLIC

    public void Show() {

		// Skipped while expanded, so the button and its index buttons are never repositioned while
		// spread.
		if (expanded)
			return;

		BoxButtonListener.GetInstance().AddButton(this, 1);

		// выравнивание при любом соотношении экрана	
		Camera camera = Camera.allCameras[0];

		float camHeight = camera.orthographicSize * 2;
		float camAspect = camera.aspect;

		Vector3 cutOff = new Vector3(
		                             camHeight * 0.5f * camAspect,
		                             camHeight * 0.5f,
		                             0);


		Vector3 pos = new Vector3();
		pos.x = camHeight * 0.9f  * camAspect;
		pos.y = camHeight * 0.05f * camAspect;
		pos.z = Z_OFFSET;

		const float buttonsQ = Comics.COMICS_QUANTITY;
		float distance = DISTANCE * buttonsQ;
		pos -= cutOff;
		pos.y = -(5.75f);
		// The net offset from the camera is x = 0.8 × COMICS_QUANTITY, y = -5.75, z = 20. With 5
		// comics, for example, the button sits 4 units right of the camera centre.
		pos.x = -distance * 0.5f;

		Transform transform = this.transform;
		transform.position = camera.transform.position + pos;

		// Index buttons are instantiated only once, on the first Show, and are reused on later
		// calls.
		if(comicsButtonIndexArray == null || comicsButtonIndexArray.Length == 0) {
			comicsButtonIndexArray = new ComicsButtonIndex[Comics.COMICS_QUANTITY];
			for(int i = 0, l = comicsButtonIndexArray.Length; i < l; i++) {
				ComicsButtonIndex indButton = GameObject.Instantiate(comicsButtonIndexPref) as ComicsButtonIndex;
				comicsButtonIndexArray[i] = indButton;
			} 
		}

		Vector3 foldedPosition = transform.position;
		foldedPosition.z += Z_OFFSET_INDEX_BUT;
		for(int i = 0, l = comicsButtonIndexArray.Length; i < l; i++) {
			ComicsButtonIndex indButton = comicsButtonIndexArray[i];
			Transform indTransform = indButton.transform;
			// Folded depth grows by 0.05 per index, so stacked buttons never share a z value.
			indTransform.localPosition = new Vector3(foldedPosition.x, foldedPosition.y, 0.1f + 0.05f * i + foldedPosition.z);
			indButton.SetIndex(i);
			// Index i spreads to l - i spacings from the folded point. With 3 buttons, index 0
			// goes to x - 4.8 and index 2 to x - 1.6, and z rises by 0.02 per index.
			indButton.SetLerpTo(new Vector3(DISTANCE * (l - i), 0f, Z_OFFSET_INDEX_BUT * (i + 1)) + foldedPosition);
			indButton.SetLerpFrom(foldedPosition);
		}
	}

	public void Hide() {
		// Folds first, then force-hides each index button, then unregisters and deactivates the
		// whole hierarchy.
		PushOut();
		for(int i = 0, l = comicsButtonIndexArray.Length; i < l; i++) {
			comicsButtonIndexArray[i].ForceHide();
		}
		BoxButtonListener.GetInstance().RemoveButton(this);
		gameObject.SetActiveRecursively(false);
	}

	private void SetMovieSprite(int spriteIndex) {
		// Rebuilds the shared mesh after swapping the atlas frame so the new frame shows at once.
		sprite.SetSprite(sprite.atlas, spriteIndex);
		sprite.UpdateMesh(sprite.GetComponent<MeshFilter>().sharedMesh);
	}
	#endregion
}
