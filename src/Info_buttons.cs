/*
 * Box buttons for the info panel: link buttons that open a web address, a large backdrop plate, a
 * tooltip plate and a version label. Each link subclass only sets its address and hit-box size in
 * Awake. InfoButton supplies press scaling, opening the address on click, and registration through
 * the Activated setter, which Info flips in Show and Hide. The plates register the same way; the
 * backdrop closes the panel on click, and the tooltip plate marks the panel as touched so drag
 * scrolling starts.
 */
using UnityEngine;

public abstract class InfoButton : BoxButton {
	
	protected string URL;
	
	public bool Activated {
		set {
			if(value) {
				// Link buttons and the tooltip plate register with value 3 and the backdrop plate
				// with 2. Setting false unregisters.
				BoxButtonListener.GetInstance().AddButton(this, 3);
			} else {
				BoxButtonListener.GetInstance().RemoveButton(this);
			}
		}	
	}
	
	public override void Down() {
		transform.localScale = Vector3.one * 1.1f;
	}
	
	public override void Click() {
		// Restores the normal scale before opening the address.
		Out();
		Application.OpenURL(URL);
	}
	
	public override void Out() {
		transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Abstract, so every link subclass must set its own address and box size.
	/// </summary>
	protected abstract void Awake();
}

public class InfoEULA : InfoButton {

	protected override void Awake() {
		URL = "http://studio.example/eula";
		// Assigns the size and the centring offset in one step: width 6 gives offset_x -3, and
		// height 1.7 gives offset_y -0.85.
		offset_x = (width = 6) / -2f;
		offset_y = (height = 1.7f) / -2f;
	}
}

public class InfoFacebook : InfoButton {
	
	protected override void Awake() {
		URL = "https://facebook.com/000000000000000/";
		offset_x = (width = 4) / -2f;
		offset_y = (height = 1.7f) / -2f;
	}
}

public class InfoKongregate : InfoButton {
	protected override void Awake() {
		URL = "http://www.kongregate.com";
		offset_x = (width = 4) / -2f;
		// These narrower link boxes use a fixed offset_y of -0.3 instead of minus half the 0.8
		// height.
		height = 0.8f;
		offset_y = -0.3f;
	}
}

public class InfoElsaRex : InfoButton {
	protected override void Awake() {
		URL = "http://www.studio.example";
		offset_x = (width = 4) / -2f;
		height = 0.8f;
		offset_y = -0.3f;
	}
}

public class InfoPlate : BoxButton {

    public bool Activated {
        set {
            if(value) {
                BoxButtonListener.GetInstance().AddButton(this, 2);
            } else {
                BoxButtonListener.GetInstance().RemoveButton(this);
            }
        }
    }

    public override void Down() {
    }

    public override void Click() {
        // Any click on the backdrop closes the panel.
        Info.Instance.Hide();
    }

    public override void Out() {
    }

    void Awake() {
        // A 200 × 200 box centred on the plate, far larger than the link boxes.
        offset_x = (width = 200) / -2f;
        offset_y = (height = 200) / -2f;
    }
}

public class InfoPrivacy : InfoButton {
	protected override void Awake() {
		URL = "http://studio.example/privacy_policy";
		offset_x = (width = 6) / -2f;
		offset_y = (height = 1.7f) / -2f;
	}
}

public class InfoZalrivik : InfoButton {
	protected override void Awake() {
		URL = "http://www.partner.example/";
		offset_x = (width = 4) / -2f;
		height = 0.8f;
		offset_y = -0.3f;
	}
}

public class InfoSupport : InfoButton {
	
	protected override void Awake() {
		URL = "http://studio.example/en/support";
		offset_x = (width = 6) / -2f;
		offset_y = (height = 1.7f) / -2f;
	}
}

public class InfoTooltipPlate : BoxButton {
    public bool Activated {
        set {
            if(value) {
                BoxButtonListener.GetInstance().AddButton(this, 3);
            } else {
                BoxButtonListener.GetInstance().RemoveButton(this);
            }
        }
    }

    public override void Down() {
        // Pressing the plate switches Info from auto-scroll to Scroll.
        Info.Instance.WasTouch = true;
    }

    public override void Click() {

    }

    public override void Out() {
    }

    void Awake() {
        offset_x = (width = 11) / -2f;
        height = 100;
        offset_y = -90;
    }
}

public class InfoTwitter : InfoButton {
	

	protected override void Awake() {
		URL = "https://twitter.com/studio_handle";
		offset_x = (width = 4) / -2f;
		offset_y = (height = 1.7f) / -2f;
	}
}

public class InfoUnity : InfoButton {
	protected override void Awake() {
		URL = "http://www.unity3d.com";
		offset_x = (width = 4) / -2f;
		height = 0.8f;
		offset_y = -0.3f;
	}
}

public class InfoVersion : MonoBehaviour {
	
	void Awake() {
		exSpriteFont eFont = GetComponent<exSpriteFont>(); 
		// Shows the version constant from MenuScreenManager and rebuilds the mesh so the text
		// appears.
		eFont.text = "VERSION " + MenuScreenManager.VERSION;
		eFont.ForceUpdateMesh(GetComponent<MeshFilter>().sharedMesh);
	}
}
