using UnityEngine;

/// <summary>
/// The coins of a segment: one layout per level, reset as the obstacles are.
/// </summary>
public class CoinMainRootControl : KiraiRootControl {
}
