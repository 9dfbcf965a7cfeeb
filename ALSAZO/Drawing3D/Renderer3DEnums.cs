using System;

namespace ALSAZO.Drawing3D
{
	// The value sets of IRenderer3D; the renderer maps them onto its own constants. Where callers
	// spell one value in two ways, both names stand for it.

	public enum BeginMode
	{
		Points, Lines, LineLoop, LineStrip, Triangles, TriangleStrip, TriangleFan, Quads, QuadStrip, Polygon
	}

	[Flags]
	public enum AttributeBit
	{
		CurrentBit = 1 << 0, PointBit = 1 << 1, LineBit = 1 << 2, PolygonBit = 1 << 3, PolygonStippleBit = 1 << 4,
		PixelModeBit = 1 << 5, LightingBit = 1 << 6, FogBit = 1 << 7, DepthBufferBit = 1 << 8, AccumBufferBit = 1 << 9,
		StencilBufferBit = 1 << 10, ViewportBit = 1 << 11, TransformBit = 1 << 12, EnableBit = 1 << 13, ColorBufferBit = 1 << 14,
		HintBit = 1 << 15, EvalBit = 1 << 16, ListBit = 1 << 17, TextureBit = 1 << 18, ScissorBit = 1 << 19
	}

	public enum GetTarget
	{
		GetDepthTest, DepthTest = GetDepthTest
	}

	public enum ViewMatrixMode
	{
		ModelView, Projection, TextureMatrix
	}

	public enum ListMode
	{
		Compile, CompileAndExecute
	}

	public enum ShadingModel
	{
		Flat, Smooth
	}

	public enum PolygonMode
	{
		Point, Line, Fill
	}

	public enum DrawBufferMode
	{
		None, FrontLeft, FrontRight, BackLeft, BackRight, Front, Back, Left, Right, FrontAndBack
	}

	public enum FrontFaceDirection
	{
		CW, CCW, Cw = CW, Ccw = CCW
	}
}
