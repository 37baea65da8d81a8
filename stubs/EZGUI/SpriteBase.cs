// Stand-in for EZ GUI's SpriteBase: the layer between SpriteRoot and the animated sprites; it adds nothing the callers use.
using UnityEngine;

public class SpriteBase : SpriteRoot
{
}
