// Stand-in for EZ GUI's PackedSprite: an animated sprite from a packed atlas; everything it does is in AutoSpriteBase and SpriteRoot.
using UnityEngine;

public class PackedSprite : AutoSpriteBase
{
}
