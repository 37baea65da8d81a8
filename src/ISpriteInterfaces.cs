/*
 * Contracts for the sprite system: an aggregator, an animatable, a mesh and a packable. The
 * aggregator gathers source textures and frames through path and GUID delegates and produces a
 * packed material. The animatable is chained through prev and next links. The mesh holds a
 * sprite's vertices, UVs and colors, and the packable exposes animation states, anchor and color.
 */
using UnityEngine;

public interface ISpriteAggregator
{
    /// <summary>
    /// Takes the three lookup delegates declared in EZAssetDelegates, so the caller decides how
    /// GUIDs, paths and assets are resolved.
    /// </summary>
    void Aggregate(PathFromGUIDDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);

    Texture2D[] SourceTextures
    {
        get;
    }

    CSpriteFrame[] SpriteFrames
    {
        get;
    }

    /// <summary>
    /// Returns the material and also hands back a string through its out parameter.
    /// </summary>
    Material GetPackedMaterial(out string errString);

    CSpriteFrame DefaultFrame
    {
        get;
    }

    void SetUVs(Rect uvs);

    GameObject gameObject
    {
        get;
    }

    bool DoNotTrimImages
    {
        get;
    }
}

public interface ISpriteAnimatable
{
    /// <summary>
    /// Advances the animation by the given time and reports a bool result to the caller.
    /// </summary>
    bool StepAnim(float time);

    /// <summary>
    /// Settable prev and next links let animatables be chained into a doubly linked list, as with
    /// IEZLinkedListItem.
    /// </summary>
    ISpriteAnimatable prev
    {
        get;
        set;
    }

    ISpriteAnimatable next
    {
        get;
        set;
    }
}

public interface ISpriteMesh
{
    SpriteRoot sprite
    {
        get;
        set;
    }

    Texture texture
    {
        get;
    }

    Material material
    {
        get;
    }

    Vector3[] vertices
    {
        get;
    }

    Vector2[] uvs
    {
        get;
    }

    Vector2[] uvs2
    {
        get;
    }

    /// <summary>
    /// The only settable member besides sprite, so the second UV set can be switched on or off
    /// after creation.
    /// </summary>
    bool UseUV2
    {
        get;
        set;
    }

    void Init();

    void UpdateVerts();

    void UpdateUVs();

    void UpdateColors(Color color);

    void Hide(bool tf);

    bool IsHidden();
}

public interface ISpritePackable
{
    GameObject gameObject
    {
        get;
    }

    TextureAnim[] States
    {
        get;
        set;
    }

    SpriteRoot.ANCHOR_METHOD Anchor
    {
        get;
    }

    Color Color
    {
        get;
        set;
    }

    bool SupportsArbitraryAnimations
    {
        get;
    }
}
