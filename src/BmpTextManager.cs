/*
 * Creates bitmap-font text objects from a prefab and places them under the UI component camera at
 * positions given in viewport coordinates. Both methods turn viewport fractions into camera-local
 * space the same way: they scale by the orthographic view's height and width, then subtract half
 * of each, so viewport (0.5, 0.5) lands on the camera's centre at depth 20.
 */
using UnityEngine;
public static class BmpTextManager
{
    private static exSpriteFont bmpTextPrefab;
    static BmpTextManager()
    {
        // Loaded once, on first use of the class; every BuildText call instantiates a new copy of
        // it.
        bmpTextPrefab = (exSpriteFont)Resources.Load("_bmpText/bmpText", typeof(exSpriteFont));
    }

    public static exSpriteFont BuildText(string phrase, Vector2 viewPortPos, Color txtColorTop, Color txtColorBot,
                                         exPlane.Anchor txtAnchor)
    {
        exSpriteFont bmpText = (exSpriteFont)Object.Instantiate(bmpTextPrefab);
        bmpText.text = phrase;
        bmpText.botColor = txtColorBot;
        bmpText.topColor = txtColorTop;
        bmpText.anchor = txtAnchor;

        Camera uiCmptCamera = UIComponentCamera.GetInstance().camera;
        Transform textTransform = bmpText.transform;
        // The parent is set before localPosition, so the position below is relative to the camera.
        textTransform.parent = uiCmptCamera.transform;

        // Example: orthographicSize 5 and aspect 1.6 give height 10 and width 16, so viewport
        // (0.25, 0.5) becomes (4, 5, 20) minus (8, 5), which is (-4, 0, 20).
        float uiHeight = uiCmptCamera.orthographicSize * 2;
        float uiWidth = uiHeight * uiCmptCamera.aspect;
        Vector3 localPos = new Vector3(uiWidth * viewPortPos.x, uiHeight * viewPortPos.y, 20);
        localPos -= new Vector3(uiWidth, uiHeight) * 0.5f; // Анкор по центру - смещаем точку начала координат

        textTransform.localPosition = localPos;
        return bmpText;
    }

    // Преобразовать координаты на Viewport в координаты в системе UICamera
    public static Vector3 GetLocalToCameraCoord(Vector3 viewPortPos)
    {
        Camera uiCmptCamera = UIComponentCamera.GetInstance().camera;
        float uiHeight = uiCmptCamera.orthographicSize * 2;
        float uiWidth = uiHeight * uiCmptCamera.aspect;
        // The z of the input is ignored and the result always sits at depth 20.
        Vector3 localPos = new Vector3(uiWidth*viewPortPos.x, uiHeight*viewPortPos.y, 20);
        localPos -= new Vector3(uiWidth,uiHeight)*0.5f; // Анкор по центру - смещаем точку начала координат
        return localPos;
    }
}
