/*
 * Base class for buttons driven by pointer 0. On press it shows the pushed texture if the pointer
 * is inside. On release it restores the normal texture and calls the subclass's OnClick if the
 * pointer is inside the box collider. Subclasses hook in through OnAwake, OnUpdate and OnClick.
 */
using UnityEngine;

public abstract class GameButton : MonoBehaviour
{
    [SerializeField]
    protected Texture2D normalSprite;

    [SerializeField]
    protected Texture2D pushedSprite;

    /// <summary>
    /// Compares the pointer with the BoxCollider size centred on the transform, in world units; a
    /// button whose z is not exactly 0 never counts as hit.
    /// </summary>
    protected bool InRect(Vector2 position)
    {
        position = Camera.mainCamera.ScreenToWorldPoint(position);
        Vector2 pos = transform.position;
        Vector2 size = (collider as BoxCollider).size;
        return (position.x >= pos.x - size.x * 0.5f) && (position.x <= pos.x + size.x * 0.5f) &&
            (position.y >= pos.y - size.y * 0.5f) && (position.y <= pos.y + size.y * 0.5f) &&
            transform.position.z == 0.0f;
    }

    protected void ChangeSprite(bool pushed)
    {
        if (normalSprite == null || pushedSprite == null)
            return;

        // Changes the shared material, so every renderer using that material shows the new
        // texture.
        renderer.sharedMaterial.mainTexture = pushed ? pushedSprite : normalSprite;
    }

    void Awake()
    {
        OnAwake();
    }

    protected virtual void OnAwake()
    {
    }

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
        if (InputSwitcher.GetPointerDown(0))
        {
            if (InRect(InputSwitcher.GetPointerPosition(0)))
            {
                ChangeSprite(true);
            }
            else
            {
                ChangeSprite(false);
            }
        }
        if (InputSwitcher.GetPointerUp(0))
        {
            ChangeSprite(false);
            if (InRect(InputSwitcher.GetPointerPosition(0)))
            {
                // A press that began outside still clicks if it is released inside.
                OnClick();
            }
        }
    }

    protected abstract void OnClick();
}
