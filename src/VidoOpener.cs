using UnityEngine;

public class VidoOpener : BoxButton
{
	public void Show()
	{
		BoxButtonListener.GetInstance().AddButton(this, 1);
		GetComponent<exSprite>().enabled = true;
	}
	
	public void Hide()
	{
		BoxButtonListener.GetInstance().RemoveButton(this);
		GetComponent<exSprite>().enabled = false;
	}

	public override void Down()
	{}
	
	public override void Click()
	{
		#if UNITY_ANDROID && !UNITY_EDITOR
		Application.CaptureScreenshot("Video.jpg");
		Application.OpenURL("file://" + "/" + "sdcard" + "/" + "video" + "/" + "tmp.jpg");
		#else
		Application.LoadLevel("Video");
		#endif
	}

	public override void Out()
	{}
	
}
