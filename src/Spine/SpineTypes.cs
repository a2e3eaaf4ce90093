/*
 * Animation runtime types: blend, mix, path and wrap options, updatable constraints ordered by
 * Order, a texture loader contract, and transform inheritance flags.
 */
namespace Spine {
    public enum BlendMode {
        Normal = 0,
        Additive = 1,
        Multiply = 2,
        Screen = 3,
    }

    /// <summary>
    /// A constraint is something updatable that also reports an Order for sorting.
    /// </summary>
    public interface IConstraint : IUpdatable {
        int Order { get; }
    }

    public interface IUpdatable {
        void Update();
    }

    public enum MixDirection {
        In = 0,
        Out = 1,
    }

    public enum MixPose {
        Setup = 0,
        Current = 1,
        CurrentLayered = 2,
    }

    public enum PositionMode {
        Fixed = 0,
        Percent = 1,
    }

    public enum RotateMode {
        Tangent = 0,
        Chain = 1,
        ChainScale = 2,
    }

    public enum SpacingMode {
        Length = 0,
        Fixed = 1,
        Percent = 2,
    }

    public interface TextureLoader {
        /// <summary>
        /// Load takes the atlas page and a path, while Unload takes the texture as a plain object.
        /// </summary>
        void Load(AtlasPage page, string path);
        void Unload(object texture);
    }

    public enum TextureWrap {
        MirroredRepeat = 0,
        ClampToEdge = 1,
        Repeat = 2,
    }

    /// <summary>
    /// The flags combine bitwise: NoScaleOrReflection is 6, NoScale 2 plus bit 4, and
    /// OnlyTranslation is 7, all three bits; bit 4 alone has no name.
    /// </summary>
    [System.Flags]
    public enum TransformMode {
        Normal = 0,
        OnlyTranslation = 7,
        NoRotationOrReflection = 1,
        NoScale = 2,
        NoScaleOrReflection = 6,
    }
}
