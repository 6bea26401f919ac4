/*
 * A scalable button built from left, center and right sprites plus a label, which shows or hides
 * all its planes and registers with the button listener. SetScale lays out the parts and resizes
 * the hit box. Press scaling and Click work like the other box buttons.
 */
using UnityEngine;

public class iCloudButton : BoxButton {
    [SerializeField]
    protected exSprite left, right;

    [SerializeField]
    protected exSpriteFont text;

    protected exSprite center;
    public float SpriteHeigth { get { return center.height; } }

    public virtual void SetScale(float scale) {

        // кнопка
        Vector2 btnScale = new Vector2(scale, scale);
        foreach(exSprite s in GetComponentsInChildren<exSprite>()) {
            s.scale = btnScale;
        }

        // текст
        text.scale = btnScale * 0.4f;

        // размер подложки
        btnScale.x *= 155;
        // The center width is 155 × scale minus the scaled right sprite, divided by 10 to give the
        // center sprite's scale. For example, scale 1 and a right sprite 20 wide give 13.5.
        btnScale.x -= right.scale.x * right.width;
        // Fetched here as well in case Awake has not set it yet.
        if(center == null) 
            center = GetComponent<exSprite>();

        btnScale.x /= 10f;
        center.scale = btnScale;

        // выравнивание текста
        text.transform.localPosition = new Vector3(
            0f,
            center.height*center.scale.y*0.05f,
            -1f);

        // выравнивание хитбокса 
        offset_x = (width = center.width * center.scale.x) / -2f;
        // The hit box matches the scaled center sprite and is centred on it.
        offset_y = (height = center.height * center.scale.y) / -2f;

    }

    public virtual void Show() {
        foreach(exPlane plane in GetComponentsInChildren<exPlane>()) {
            plane.enabled = true;
        }
        BoxButtonListener.GetInstance().AddButton(this, 1);
    }

    public virtual void Hide() {
        foreach(exPlane plane in GetComponentsInChildren<exPlane>()) {
            plane.enabled = false;
        }
        BoxButtonListener.GetInstance().RemoveButton(this);
    }

	public override void Down() {
		transform.localScale = Vector3.one * 1.1f;
	}

    public override void Click() {
        Out();
    }

    public override void Out() {
        transform.localScale = Vector3.one;
    }

    void Awake() {
        center = GetComponent<exSprite>();
    }

    protected virtual void OnDestroy() {
    }
}
