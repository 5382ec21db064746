using System;
using UnityEngine;

public enum AssetType { Resource, Bundle}

public enum ContinuousGesturePhase
{
    None,
    Started,
    Updated,
    Ended
}
public enum DistanceUnit
{
    Pixels,
    Inches,
    Centimeters
}

//导出到内购平台类型枚举
public enum ExportType
{
    GoogleFree,
    GooglePaid,
    AmazonFree,
    AmazonPaid,
    HuaWeiFree,
    HuaWeiPaid,
    ApplePay
}
public enum Ferr2DT_ColorType
{
    SolidColor,
    Gradient,
    DistanceGradient,
    PreserveVertColor
}

public enum Ferr2DT_FillMode
{
    Closed,
    Skirt,
    None,
    InvertedClosed,
    FillOnlyClosed,
    FillOnlySkirt,
}

public enum Ferr2DT_TerrainDirection
{
    /// <summary>
    /// None is 100, not 4, so code that stores or compares the numeric value must use 100.
    /// </summary>
    Top, Left, Right, Bottom, None = 100,
}

public interface Ferr2D_IPath
{
    void Build(bool aFullRebuild);
}

public enum FingerHoverPhase
{
    None,
    Enter,
    Exit
}

public enum FingerMotionPhase
{
    None,
    Started,
    Updated,
    Ended
}
public enum GestureResetMode
{
    Default,
    NextFrame,
    EndOfTouchSequence
}


/// <summary>
/// Values are set explicitly, so reordering the members does not change the stored numbers.
/// </summary>
public enum LineOverflowMode
{
    Round = 0,
    Shrink = 1,
    Extend = 2,
}

//资源加载方式枚举
public enum LoadType
{
    Default,
    FadeAsync,
    StreamAsync,
    StreamFadeAsync,
    LoadingFadeAsync,
    LoadingStreamFadeAsync,
    /// <summary>
    /// The title screen play button loads the map selection with this mode.
    /// </summary>
    LoadingCacheStreamFadeAsync,
    LoadingCacheStreamFadeInAsync
}

//预制体加载方式枚举
public enum PrefabFrom {Auto, Resources, Bundle}

//资源根目录已经相对于根目录下的子目录枚举
public enum ResourceRoot
{
	/// <summary>
	/// Values are fixed explicitly, starting with Root at 0.
	/// </summary>
	Root = 0,
	JsonRoot = 1,
	PrefabRoot = 2,
	AnimationRoot = 3,
	TextureRoot = 4,
	AudioRoot = 5
}
public enum SegmentSelectionMode {
    RoundRobin,
    Random
}
public enum TwistMethod
{
    Standard,
    Pivot
}

namespace AnimationOrTween
{
    public enum Direction
    {
        /// <summary>
        /// The sign gives the play direction, and 0 toggles it.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    public enum DisableCondition
    {
        /// <summary>
        /// The sign matches the Direction after which the object is disabled: -1 after reverse, 1
        /// after forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay = 1,
        IgnoreDisabledState = 2,
    }
}

namespace Ferr
{
    public enum DataStringType
    {
        Ordered,
        Named
    }
    public interface IBlendPaintable
    {
        void OnPainterSelected(IBlendPaintType aPainter);
        void OnPainterUnselected(IBlendPaintType aPainter);
    }
    public interface IProceduralMesh
    {
        Mesh MeshData { get; }
        MeshFilter MeshFilter { get; }
        void Build(bool aFullBuild);
    }

    public interface IToFromDataString
    {
        string ToDataString();
        void FromDataString(string aData);
    }
}

namespace FerrPoly2Tri{
 using System;

    public enum Orientation
    {
        /// <summary>
        /// The points of a triangle in clockwise order
        /// </summary>
        CW,
        /// <summary>
        /// The points of a triangle in counter-clockwise order
        /// </summary>
        CCW,
        /// <summary>
        /// Points that lie on one line, so neither order applies.
        /// </summary>
        Collinear,
    }

    public enum TriangulationAlgorithm
    {
        /// <summary>
        /// This is the only algorithm, so every triangulation uses the sweep.
        /// </summary>
        DTSweep,
    }

    /// <summary>
    /// This enum defines the different types of triangulation the library supports.
    /// After triangulation the Triangulatable.Triangles list will be populated with
    /// DelaunayTriangle's representing the resulting triangulation.
    /// </summary>
    public enum TriangulationMode
    {
        /// <summary>
        /// This triangulation always gives the same result no matter the initial 
        /// ordering of the input data. 
        /// <para>
        /// This mode is a Constrained Delaunay Triangulation where the outer boundry
        /// is a shell of Steiner points to satisfy requirements for Delaunay triangles.
        /// As a consequent the polyline defined by the input is subdivided, if needed.
        /// </para>
        /// Use DelaunayTriangle.TriangulationConstraint.OuterSplit
        /// to find the line segments.
        /// <para>Holes and outer boundry of a Unconstrained triangulation
        /// is not guaranteed to exist after the triangulation (they might
        /// be altered).</para>
        /// </summary>
        Unconstrained,

        /// <summary>
        /// This triangulation mode is a Constrained (Delaunay) Triangulation
        /// that requires an initial closed polyline that defines the outer constraint.
        /// <para>
        /// Holes and segments can / may be added. As a consequence points (Steiner)
        /// might be added to satisfy the Delaunay requirement.
        /// </para>
        /// </summary>
        Constrained,

        /// <summary>
        /// This triangulation mode simply triangulates the polygon so all the interior
        /// triangles are fitted inside the polygon.
        /// All input points are part of a boundry constraint.
        /// </summary>
        Polygon,
    }

}

namespace Spine
{
    public enum BlendMode
    {
        Normal, Additive, Multiply, Screen
    }

    /// <summary>
    /// IConstraint extends IUpdatable, so every constraint must supply Update as well as its Order.
    /// </summary>
    public interface IConstraint : IUpdatable { int Order { get; } }
    public interface IUpdatable { void Update(); }

    public enum MixDirection { In, Out }
    public enum MixPose { Setup, Current, CurrentLayered }

    public enum PositionMode { Fixed, Percent }
    public enum RotateMode { Tangent, Chain, ChainScale }
    public enum SpacingMode { Length, Fixed, Percent }

    public interface TextureLoader
    {
        void Load(AtlasPage page, String path);
        void Unload(System.Object texture);
    }

    public enum TextureWrap { MirroredRepeat, ClampToEdge, Repeat }
    /// <summary>
    /// Normal is 0, so a flag test against Normal is always true.
    /// </summary>
    [Flags]
    public enum TransformMode
    {
        /// <summary>
        /// OnlyTranslation (0b111) sets all three bits; NoScaleOrReflection (0b110) is NoScale plus
        /// the 0b100 bit, which has no member of its own.
        /// </summary>
        Normal = 0, OnlyTranslation = 0b111, NoRotationOrReflection = 0b001,
        NoScale = 0b010, NoScaleOrReflection = 0b110
    }
}

namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }

    public interface ISkeletonAnimation
    {
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }

    public interface ISkeletonDataAssetComponent
    {
        SkeletonDataAsset SkeletonDataAsset { get; }
    }

    /// <summary>
    /// A struct, so the delegate gets a copy of these fields, but the arrays inside are shared
    /// references and writes to them reach the caller.
    /// </summary>
    public struct MeshGeneratorBuffers {
        public int vertexCount;
        public Vector3[] vertexBuffer;
        public Vector2[] uvBuffer;
        public Color32[] colorBuffer;
        public MeshGenerator meshGenerator;
    }

    public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);

    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);
}
