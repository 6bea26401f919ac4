/*
 * On Start, attaches the serialized sprite cloak to the BackTop part of the ModelSheme on this
 * object. It initializes every OutfitItem under the model, then plays the cloak animation.
 */
using UnityEngine;

[RequireComponent(typeof(ModelSheme))]
public class PerseyExCloakSetter : MonoBehaviour {
    private const string EX_AMIN_CLOAK = "anim_cloak_single";

    [SerializeField]
    exSpriteAnimation m_exCloak;

    ModelSheme perseyModel;

	void Start () 
    {
        perseyModel = GetComponent<ModelSheme>();

        perseyModel.AddObjectToParent(m_exCloak.transform, (int)PerseyModelPart.BackTop);

        OutfitItem[] outfitItems = perseyModel.GetComponentsInChildren<OutfitItem>();
        // Each OutfitItem is initialized as a first init.
        for (int i = 0, count = outfitItems.Length; i < count; ++i)
            outfitItems[i].Initialize(true);

        m_exCloak.Play(EX_AMIN_CLOAK);
	}
}
