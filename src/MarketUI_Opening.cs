using UnityEngine;

/// <summary>
/// The market's opening animation as placed on the main menu's market button; it has no
/// behaviour of its own.
/// </summary>
public class MarketUI_Opening : MonoBehaviour
{
}
