/// <summary>
/// Terrain settings for vertex coloring, fill style and edge direction, plus interfaces for
/// rebuildable paths, blend painting and procedural meshes whose Build flag chooses a full rather
/// than a partial rebuild.
/// </summary>
public enum Ferr2DT_ColorType {
    SolidColor = 0,
    Gradient = 1,
    DistanceGradient = 2,
    PreserveVertColor = 3,
}

public enum Ferr2DT_FillMode {
    Closed = 0,
    Skirt = 1,
    None = 2,
    InvertedClosed = 3,
    FillOnlyClosed = 4,
    FillOnlySkirt = 5,
}

public enum Ferr2DT_TerrainDirection {
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3,
    /// <summary>
    /// None is 100, outside the 0–3 range the four sides use.
    /// </summary>
    None = 100,
}

public interface Ferr2D_IPath {
    void Build(bool aFullRebuild);
}

namespace Ferr {
    public interface IBlendPaintable {
        /// <summary>
        /// When OverridePainting is true the object handles brush strokes itself through OnPaint,
        /// between OnBeginPaint and OnEndPaint.
        /// </summary>
        bool OverridePainting { get; }
        void OnPaint(UnityEngine.Vector3 aBrushPoint, float aBrushSize, float aBrushStrength, UnityEngine.Color aColor);
        bool OnSetPaintObject();
        void OnBeginPaint();
        void OnEndPaint();
    }

    public interface IProceduralMesh {
        /// <summary>
        /// MeshData and MeshFilter expose the mesh and the filter that Build fills.
        /// </summary>
        UnityEngine.Mesh MeshData { get; }
        UnityEngine.MeshFilter MeshFilter { get; }
        void Build(bool aFullBuild);
    }
}
