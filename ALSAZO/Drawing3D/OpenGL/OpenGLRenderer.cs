/*
 * Translates the renderer-neutral IRenderer3D calls into calls on one OpenGLInterface instance
 * held in the field u, so every drawing, matrix, display-list and context operation ends up on
 * that shared object. Methods that take an enum argument first map the member to an integer from
 * the private nested gl table through a switch. They throw ApplicationException for any member
 * they do not map, before anything reaches u. Clear instead builds a bit mask by testing each
 * AttributeBit flag and OR-ing in the matching gl bit. The other methods pass their arguments
 * straight to u, so state such as the device context handle lives behind u rather than in this
 * class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALSAZO.GLI;


namespace ALSAZO.Drawing3D.OpenGL
{
    /// <summary>
    /// Summary description for OpenGLRenderer.
    /// </summary>
    public class OpenGLRenderer : IRenderer3D
    {
        #region IRenderer3D Members
        /// <summary>
        /// The single interop object every method here delegates to. It is assigned only at this
        /// declaration, so the handle set through HDC, and whatever u records from BeginMode,
        /// NewList or MakeCurrent, all sit on this one instance for the life of the renderer.
        /// </summary>
        OpenGLInterface u = new OpenGLInterface();
        
        /// <summary>
        /// Maps the neutral primitive kind to its gl constant and passes it to oglBegin as a plain
        /// int. For example Triangles becomes gl.TRIANGLES, which is 4, and LineLoop becomes
        /// gl.LINE_LOOP, which is 2. EndMode is the matching call that sends oglEnd.
        /// </summary>
        public void BeginMode(BeginMode eBeginMode)
        {
            int eMode;
            switch( eBeginMode )
            {
                case ALSAZO.Drawing3D.BeginMode.Points:
                    eMode = gl.POINTS;                
                    break;
                case ALSAZO.Drawing3D.BeginMode.Lines:
                    eMode = gl.LINES;
                    break;
                case ALSAZO.Drawing3D.BeginMode.LineLoop:
                    eMode = gl.LINE_LOOP;
                    break;
                case ALSAZO.Drawing3D.BeginMode.LineStrip:
                    eMode = gl.LINE_STRIP;
                    break;
                case ALSAZO.Drawing3D.BeginMode.Triangles:
                    eMode = gl.TRIANGLES;
                    break;
                case ALSAZO.Drawing3D.BeginMode.TriangleStrip:
                    eMode = gl.TRIANGLE_STRIP;
                    break;
                case ALSAZO.Drawing3D.BeginMode.TriangleFan:
                    eMode = gl.TRIANGLE_FAN;
                    break;
                case ALSAZO.Drawing3D.BeginMode.Quads:
                    eMode = gl.QUADS;
                    break;
                case ALSAZO.Drawing3D.BeginMode.QuadStrip:
                    eMode = gl.QUAD_STRIP;
                    break;
                case ALSAZO.Drawing3D.BeginMode.Polygon:
                    eMode = gl.POLYGON;
                    break;
                default:
                    // Reached for any value outside the ten listed members, such as an integer
                    // cast to the enum. Because this branch throws, eMode is assigned on every
                    // path that reaches oglBegin, and an invalid kind never begins anything on u.
                    throw new System.ApplicationException("Invalid Field");
            }
            u.oglBegin(eMode);
        }

        public void EndMode()
        {
            // Takes no arguments and keeps no record of the last BeginMode, so pairing each
            // BeginMode with one EndMode is up to the caller.
            u.oglEnd();
        }

        public void Vertex3f(float x, float y, float z)
        {
            // Floats go straight through. Vertex3d below is the double-precision counterpart, and
            // it calls a separate method on u.
            u.oglVertex3f(x,y,z);
        }

        public void Vertex3d(double x, double y, double z)
        {
            u.oglVertex3d(x,y,z);
        }

        public void Color3f(float r, float g, float b)
        {
            u.oglColor3f(r,g,b);
        }

        /// <summary>
        /// Passes rgb[0] by reference, so the callee receives a reference to the first element
        /// rather than the array object. A null array throws NullReferenceException here, and an
        /// empty one throws IndexOutOfRangeException, both before u is touched. No length check is
        /// made here beyond that first element.
        /// </summary>
        public void Color3fv(float[] rgb)
        {
            u.oglColor3fv(ref rgb[0]);
        }

        public void PointSize(float size)
        {
            // The size is forwarded without any range check, so zero or negative values reach u as
            // given.
            u.oglPointSize(size);
        }

        /// <summary>
        /// Reads and writes ExtHDC on u directly. This class keeps no copy of the handle, so the
        /// getter returns whatever u currently holds, including a value u set itself.
        /// </summary>
        public nint HDC
        {
            get { return u.ExtHDC; }
            set { u.ExtHDC = value; }
        }

        public void MakeCurrent()
        {
            // Forwards to the aux layer on u rather than to a gl entry point. MakeNoneCurrent
            // below is its counterpart.
            u.auxMakeCurrent();
        }

        public void SwapBuffers()
        {
            // No flush is issued here first; Flush is a separate call on this class.
            u.oglSwapBuffers();
        }

        /// <summary>
        /// Reports success as any non-zero result from auxInit. The local hdc starts at 0 and is
        /// passed by reference, but whatever auxInit writes back into it is dropped when the method
        /// returns. The HDC property reads its value from u, not from this local.
        /// </summary>
        public bool Init()
        {
            int hdc = 0;
            // Only an exact 0 counts as failure; negative and positive results both return true.
            if (u.auxInit( ref hdc ) == 0) 
                return false;
            return true;
        }

        public void Frustum(double left, double right, double bottom, double top, double zNear, double zFar)
        {
            // The six bounds are forwarded in the order given. No check is made here that left
            // differs from right or that the near and far values are ordered, so such inputs reach
            // u unchanged.
            u.oglFrustum(left,right,bottom,top,zNear,zFar);
        }

        public void LoadIdentity()
        {
            // Resets whichever matrix stack the last MatrixMode call selected on u; this class
            // does not track that selection.
            u.oglLoadIdentity();
        }

        /// <summary>
        /// Selects the matrix stack by name. For example Projection becomes gl.PROJECTION, which is
        /// 5889. TextureMatrix maps to gl.TEXTURE, 5890, the stack selector, not to
        /// gl.TEXTURE_MATRIX, 2984, which is a separate query constant in the table.
        /// </summary>
        public void MatrixMode(ViewMatrixMode eMatrixMode)
        {
            int mode;
            switch( eMatrixMode )
            {
                case ALSAZO.Drawing3D.ViewMatrixMode.ModelView:
                    mode = gl.MODELVIEW;                
                    break;
                case ALSAZO.Drawing3D.ViewMatrixMode.Projection:
                    mode = gl.PROJECTION;
                    break;
                case ALSAZO.Drawing3D.ViewMatrixMode.TextureMatrix:
                    mode = gl.TEXTURE;
                    break;
                default:
                    // Any member beyond the three above throws before oglMatrixMode, so the
                    // current stack on u is left as it was.
                    throw new System.ApplicationException("Invalid Field");
            }
            u.oglMatrixMode(mode);
        }

        public void Ortho(double left, double right, double bottom, double top, double zNear, double zFar)
        {
            // Same argument order as Frustum, also forwarded without checks.
            u.oglOrtho(left, right, bottom, top, zNear, zFar);
        }

        public void Rotatef(float angle, float X, float y, float z)
        {
            // Argument order is the angle first, then the three axis components, exactly as
            // oglRotatef receives them.
            u.oglRotatef(angle, X, y, z);
        }

        public void Translatef(double X, double y, double z)
        {
            u.oglTranslatef(X,y,z);
        }

        public void ViewPort(int X, int y, int width, int height)
        {
            // The origin and size are forwarded as is; a negative width or height is not rejected
            // here.
            u.oglViewport(X,y,width,height);
        }

        public void CallList(int list)
        {
            // The list number is passed through unchecked. GenLists, NewList, EndList and
            // DeleteLists are the methods here that reserve, fill and release numbered lists.
            u.oglCallList(list);
        }

        /// <summary>
        /// Builds the native mask one flag at a time, so AttributeBit values need not equal the gl
        /// bits numerically. An empty eMask leaves mask at 0, and that 0 is still sent to oglClear.
        /// For DepthBufferBit together with ColorBufferBit the result is 256 | 16384 = 16640.
        /// Because every gl bit used is a distinct power of two, the order of the tests does not
        /// matter and a flag cannot be counted twice.
        /// </summary>
        public void Clear(AttributeBit eMask)
        {
            // Starts empty so that only the flags found below contribute. Any bit in eMask that no
            // test below names is dropped silently rather than rejected.
            int mask = 0;
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.CurrentBit) != 0 )
            {
                mask |= gl.CURRENT_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.PointBit) != 0 )
            {
                mask |= gl.POINT_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.LineBit) != 0 )
            {
                mask |= gl.LINE_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.PolygonBit) != 0 )
            {
                mask |= gl.POLYGON_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.PolygonStippleBit) != 0 )
            {
                mask |= gl.POLYGON_STIPPLE_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.PixelModeBit) != 0 )
            {
                mask |= gl.PIXEL_MODE_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.LightingBit) != 0 )
            {
                mask |= gl.LIGHTING_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.FogBit) != 0 )
            {
                mask |= gl.FOG_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.DepthBufferBit) != 0 )
            {
                mask |= gl.DEPTH_BUFFER_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.AccumBufferBit) != 0 )
            {
                mask |= gl.ACCUM_BUFFER_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.StencilBufferBit) != 0 )
            {
                mask |= gl.STENCIL_BUFFER_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.ViewportBit) != 0 )
            {
                mask |= gl.VIEWPORT_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.TransformBit) != 0 )
            {
                mask |= gl.TRANSFORM_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.EnableBit) != 0 )
            {
                mask |= gl.ENABLE_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.ColorBufferBit) != 0 )
            {
                // The usual colour-buffer clear; combine it with DepthBufferBit when depth testing
                // is enabled through Enable.
                mask |= gl.COLOR_BUFFER_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.HintBit) != 0 )
            {
                mask |= gl.HINT_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.EvalBit) != 0 )
            {
                mask |= gl.EVAL_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.ListBit) != 0 )
            {
                mask |= gl.LIST_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.TextureBit) != 0 )
            {
                mask |= gl.TEXTURE_BIT;
            }
            if ( (eMask & ALSAZO.Drawing3D.AttributeBit.ScissorBit) != 0 )
            {
                mask |= gl.SCISSOR_BIT;
            }
            // Called exactly once with the combined mask, so every requested buffer is handled in
            // a single request to u.
            u.oglClear(mask);
        }

        public void ClearColor(float red, float green, float blue, float alpha)
        {
            // The four components are forwarded without clamping; the values used by later clears
            // are whatever u does with them.
            u.oglClearColor(red,green,blue,alpha);
        }

        public void EndList()
        {
            // Closes the list opened by the last NewList on u. This class keeps no record of
            // whether a list is open.
            u.oglEndList();
        }

        public int GenLists(int range)
        {
            // The returned int comes straight from u. No check is made here for a zero or negative
            // result, so callers must test it before passing it to NewList or CallList.
            return u.oglGenLists(range);
        }

        /// <summary>
        /// Compile becomes gl.COMPILE, 4864, and CompileAndExecute becomes gl.COMPILE_AND_EXECUTE,
        /// 4865. Any other member throws before oglNewList, so no list is opened on u.
        /// </summary>
        public void NewList(int list, ListMode eListMode)
        {
            int eMode;
            switch( eListMode )
            {
                case ALSAZO.Drawing3D.ListMode.Compile:
                    eMode = gl.COMPILE;                
                    break;
                case ALSAZO.Drawing3D.ListMode.CompileAndExecute:
                    eMode = gl.COMPILE_AND_EXECUTE;
                    break;
                default:
                    throw new System.ApplicationException("Invalid Field");
            }
            u.oglNewList( list, eMode );
        }

        /// <summary>
        /// Only GetDepthTest is mapped, to gl.DEPTH_TEST, which is 2929. Every other GetTarget
        /// member throws ApplicationException, and there is no matching Disable in this class.
        /// </summary>
        public void Enable(GetTarget eGetTarget)
        {
            int eTarget;
            switch ( eGetTarget )
            {
                case GetTarget.GetDepthTest:
                    eTarget = gl.DEPTH_TEST;                
                    break;
                default:
                    throw new System.ApplicationException("Invalid Field");
            }
            u.oglEnable(eTarget);
        }

        /// <summary>
        /// Flat becomes gl.FLAT, 7424, and Smooth becomes gl.SMOOTH, 7425. Any other member throws
        /// before oglShadeModel is called.
        /// </summary>
        public void ShadeModel(ShadingModel eShadingModel)
        {
            int eMode;
            switch ( eShadingModel )
            {
                case ALSAZO.Drawing3D.ShadingModel.Flat:
                    eMode = gl.FLAT;
                    break;
                case ALSAZO.Drawing3D.ShadingModel.Smooth:
                    eMode = gl.SMOOTH;
                    break;
                default:
                    throw new System.ApplicationException("Invalid Field");
            }
            u.oglShadeModel(eMode);
        }


        // Control
        public void ShutDown()
        {
            // Forwards to the aux layer on u. Nothing in this class checks afterwards whether u
            // has been shut down.
            u.auxShutDown();
        }

        public void Flush()
        {
            // Takes no arguments; SwapBuffers above does not call this first.
            u.oglFlush();
        }

        public void MakeNoneCurrent()
        {
            // Counterpart of MakeCurrent, also routed through the aux layer on u.
            u.auxMakeNoneCurrent();
        }



        // Font
        public void fntPrintAt( ref string text, ref float x, ref float y, ref float z )
        {
            // All four arguments are passed by reference, so any change u makes to text, x, y or z
            // shows up in the caller's variables after the call.
            u.fntPrintAt(ref text, ref x, ref y, ref z);
        }

        
        /// <summary>
        /// Both arguments are translated before u is called. For example Front with Line gives
        /// oglPolygonMode(1028, 6913). All ten DrawBufferMode members are accepted for the first
        /// argument, including single-buffer names such as FrontLeft, and each passes through as
        /// its gl value.
        /// </summary>
        public void PolygonMode(DrawBufferMode eDrawBufferMode, PolygonMode ePolygonMode)
        {
            int drawbuffermode;
            switch( eDrawBufferMode )
            {
                case ALSAZO.Drawing3D.DrawBufferMode.None:
                    drawbuffermode = gl.NONE;                
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.FrontLeft:
                    drawbuffermode = gl.FRONT_LEFT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.FrontRight:
                    drawbuffermode = gl.FRONT_RIGHT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.BackLeft:
                    drawbuffermode = gl.BACK_LEFT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.BackRight:
                    drawbuffermode = gl.BACK_RIGHT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.Front:
                    drawbuffermode = gl.FRONT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.Back:
                    drawbuffermode = gl.BACK;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.Left:
                    drawbuffermode = gl.LEFT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.Right:
                    drawbuffermode = gl.RIGHT;
                    break;
                case ALSAZO.Drawing3D.DrawBufferMode.FrontAndBack:
                    drawbuffermode = gl.FRONT_AND_BACK;
                    break;
                default:
                    // Thrown before the second switch runs, so an invalid first argument is
                    // reported even when the second is also invalid.
                    throw new System.ApplicationException("Invalid Field");
            }

            int polygonmode;
            switch( ePolygonMode )
            {
                case ALSAZO.Drawing3D.PolygonMode.Point:
                    polygonmode = gl.POINT;
                    break;
                case ALSAZO.Drawing3D.PolygonMode.Line:
                    polygonmode = gl.LINE;
                    break;
                case ALSAZO.Drawing3D.PolygonMode.Fill:
                    polygonmode = gl.FILL;
                    break;
                default:
                    // Throwing here happens after drawbuffermode is computed but before any call,
                    // so u never sees a half-built request.
                    throw new System.ApplicationException("Invalid Field");
            }

            // Reached only when both switches matched, so both ints are always assigned here.
            u.oglPolygonMode(drawbuffermode, polygonmode);
        }

        
        /// <summary>
        /// CW becomes gl.CW, 2304, and CCW becomes gl.CCW, 2305. Any other member throws before
        /// oglFrontFace is called.
        /// </summary>
        public void FrontFace(FrontFaceDirection eFrontFaceDirection)
        {
            int direction;
            switch( eFrontFaceDirection )
            {
                case ALSAZO.Drawing3D.FrontFaceDirection.CW:
                    direction = gl.CW;                
                    break;
                case ALSAZO.Drawing3D.FrontFaceDirection.CCW:
                    direction = gl.CCW;
                    break;
                default:
                    throw new System.ApplicationException("Invalid Field");
            }
            u.oglFrontFace(direction);
        }

        
        public void EdgeFlag(bool Flag)
        {
            // The bool goes to u unchanged; any conversion to a native flag type happens inside u.
            u.oglEdgeFlag(Flag);
        }

        
        public void DeleteLists(int list, int range)
        {
            // Releases range consecutive list numbers starting at list, the same pair of values
            // GenLists hands out, forwarded without checks.
            u.oglDeleteLists(list, range);
        }

        #endregion

        /// <summary>
        /// Private table of named OpenGL enumerant values, without their GL_ prefix, kept as const
        /// ints. This class reads only the primitive, attribute-bit, buffer, depth-test,
        /// face-direction, list-mode, matrix-mode, polygon-mode and shading entries; the rest are
        /// not referenced here. Values repeat across families, so a value means something only in
        /// the parameter slot it is passed to.
        /// </summary>
        private class gl
        {
            public const int VERSION_1_1 = 1;
            public const int ACCUM = 256;
            public const int LOAD = 257;
            public const int RETURN = 258;
            public const int MULT = 259;
            public const int ADD = 260;
            public const int NEVER = 512;
            public const int LESS = 513;
            public const int EQUAL = 514;
            public const int LEQUAL = 515;
            public const int GREATER = 516;
            public const int NOTEQUAL = 517;
            public const int GEQUAL = 518;
            public const int ALWAYS = 519;
            /// <summary>
            /// These twenty are the powers of two from 1 (2^0) to 524288 (2^19), one bit each,
            /// which is what lets Clear combine them with |. ALL_ATTRIB_BITS, 1048575, equals 2^20
            /// - 1, so it has all twenty bits set.
            /// </summary>
            public const int CURRENT_BIT = 1;
            public const int POINT_BIT = 2;
            public const int LINE_BIT = 4;
            public const int POLYGON_BIT = 8;
            public const int POLYGON_STIPPLE_BIT = 16;
            public const int PIXEL_MODE_BIT = 32;
            public const int LIGHTING_BIT = 64;
            public const int FOG_BIT = 128;
            public const int DEPTH_BUFFER_BIT = 256;
            public const int ACCUM_BUFFER_BIT = 512;
            public const int STENCIL_BUFFER_BIT = 1024;
            public const int VIEWPORT_BIT = 2048;
            public const int TRANSFORM_BIT = 4096;
            public const int ENABLE_BIT = 8192;
            public const int COLOR_BUFFER_BIT = 16384;
            public const int HINT_BIT = 32768;
            public const int EVAL_BIT = 65536;
            public const int LIST_BIT = 131072;
            public const int TEXTURE_BIT = 262144;
            public const int SCISSOR_BIT = 524288;
            public const int ALL_ATTRIB_BITS = 1048575;
            /// <summary>
            /// The ten primitive kinds run consecutively from 0 to 9, in the same order as the
            /// cases in BeginMode.
            /// </summary>
            public const int POINTS = 0;
            public const int LINES = 1;
            public const int LINE_LOOP = 2;
            public const int LINE_STRIP = 3;
            public const int TRIANGLES = 4;
            public const int TRIANGLE_STRIP = 5;
            public const int TRIANGLE_FAN = 6;
            public const int QUADS = 7;
            public const int QUAD_STRIP = 8;
            public const int POLYGON = 9;
            /// <summary>
            /// ZERO and ONE, and FALSE and TRUE below, share values with POINTS and LINES. Because
            /// these are plain int constants, nothing stops one name being passed where another
            /// family is expected.
            /// </summary>
            public const int ZERO = 0;
            public const int ONE = 1;
            public const int SRC_COLOR = 768;
            public const int ONE_MINUS_SRC_COLOR = 769;
            public const int SRC_ALPHA = 770;
            public const int ONE_MINUS_SRC_ALPHA = 771;
            public const int DST_ALPHA = 772;
            public const int ONE_MINUS_DST_ALPHA = 773;
            public const int DST_COLOR = 774;
            public const int ONE_MINUS_DST_COLOR = 775;
            public const int SRC_ALPHA_SATURATE = 776;
            public const int TRUE = 1;
            public const int FALSE = 0;
            public const int CLIP_PLANE0 = 12288;
            public const int CLIP_PLANE1 = 12289;
            public const int CLIP_PLANE2 = 12290;
            public const int CLIP_PLANE3 = 12291;
            public const int CLIP_PLANE4 = 12292;
            public const int CLIP_PLANE5 = 12293;
            public const int BYTE = 5120;
            public const int UNSIGNED_BYTE = 5121;
            public const int SHORT = 5122;
            public const int UNSIGNED_SHORT = 5123;
            public const int INT = 5124;
            public const int UNSIGNED_INT = 5125;
            public const int FLOAT = 5126;
            /// <summary>
            /// The leading underscore is needed because a C# identifier cannot begin with a digit;
            /// _2D and the related names further down follow the same rule.
            /// </summary>
            public const int _2_BYTES = 5127;
            public const int _3_BYTES = 5128;
            public const int _4_BYTES = 5129;
            public const int DOUBLE = 5130;
            /// <summary>
            /// NONE and the buffer names from FRONT_LEFT, 1024, through FRONT_AND_BACK, 1032, are
            /// the values PolygonMode chooses from for its first argument.
            /// </summary>
            public const int NONE = 0;
            public const int FRONT_LEFT = 1024;
            public const int FRONT_RIGHT = 1025;
            public const int BACK_LEFT = 1026;
            public const int BACK_RIGHT = 1027;
            public const int FRONT = 1028;
            public const int BACK = 1029;
            public const int LEFT = 1030;
            public const int RIGHT = 1031;
            public const int FRONT_AND_BACK = 1032;
            public const int AUX0 = 1033;
            public const int AUX1 = 1034;
            public const int AUX2 = 1035;
            public const int AUX3 = 1036;
            public const int NO_ERROR = 0;
            public const int INVALID_ENUM = 1280;
            public const int INVALID_VALUE = 1281;
            public const int INVALID_OPERATION = 1282;
            public const int STACK_OVERFLOW = 1283;
            public const int STACK_UNDERFLOW = 1284;
            public const int OUT_OF_MEMORY = 1285;
            public const int _2D = 1536;
            public const int _3D = 1537;
            public const int _3D_COLOR = 1538;
            public const int _3D_COLOR_TEXTURE = 1539;
            public const int _4D_COLOR_TEXTURE = 1540;
            public const int PASS_THROUGH_TOKEN = 1792;
            public const int POINT_TOKEN = 1793;
            public const int LINE_TOKEN = 1794;
            public const int POLYGON_TOKEN = 1795;
            public const int BITMAP_TOKEN = 1796;
            public const int DRAW_PIXEL_TOKEN = 1797;
            public const int COPY_PIXEL_TOKEN = 1798;
            public const int LINE_RESET_TOKEN = 1799;
            public const int EXP = 2048;
            public const int EXP2 = 2049;
            /// <summary>
            /// The two winding values FrontFace chooses between.
            /// </summary>
            public const int CW = 2304;
            public const int CCW = 2305;
            public const int COEFF = 2560;
            public const int ORDER = 2561;
            public const int DOMAIN = 2562;
            public const int CURRENT_COLOR = 2816;
            public const int CURRENT_INDEX = 2817;
            public const int CURRENT_NORMAL = 2818;
            public const int CURRENT_TEXTURE_COORDS = 2819;
            public const int CURRENT_RASTER_COLOR = 2820;
            public const int CURRENT_RASTER_INDEX = 2821;
            public const int CURRENT_RASTER_TEXTURE_COORDS = 2822;
            public const int CURRENT_RASTER_POSITION = 2823;
            public const int CURRENT_RASTER_POSITION_VALID = 2824;
            public const int CURRENT_RASTER_DISTANCE = 2825;
            public const int POINT_SMOOTH = 2832;
            public const int POINT_SIZE = 2833;
            public const int POINT_SIZE_RANGE = 2834;
            public const int POINT_SIZE_GRANULARITY = 2835;
            public const int LINE_SMOOTH = 2848;
            public const int LINE_WIDTH = 2849;
            public const int LINE_WIDTH_RANGE = 2850;
            public const int LINE_WIDTH_GRANULARITY = 2851;
            public const int LINE_STIPPLE = 2852;
            public const int LINE_STIPPLE_PATTERN = 2853;
            public const int LINE_STIPPLE_REPEAT = 2854;
            public const int LIST_MODE = 2864;
            public const int MAX_LIST_NESTING = 2865;
            public const int LIST_BASE = 2866;
            public const int LIST_INDEX = 2867;
            public const int POLYGON_MODE = 2880;
            public const int POLYGON_SMOOTH = 2881;
            public const int POLYGON_STIPPLE = 2882;
            public const int EDGE_FLAG = 2883;
            public const int CULL_FACE = 2884;
            public const int CULL_FACE_MODE = 2885;
            public const int FRONT_FACE = 2886;
            public const int LIGHTING = 2896;
            public const int LIGHT_MODEL_LOCAL_VIEWER = 2897;
            public const int LIGHT_MODEL_TWO_SIDE = 2898;
            public const int LIGHT_MODEL_AMBIENT = 2899;
            public const int SHADE_MODEL = 2900;
            public const int COLOR_MATERIAL_FACE = 2901;
            public const int COLOR_MATERIAL_PARAMETER = 2902;
            public const int COLOR_MATERIAL = 2903;
            public const int FOG = 2912;
            public const int FOG_INDEX = 2913;
            public const int FOG_DENSITY = 2914;
            public const int FOG_START = 2915;
            public const int FOG_END = 2916;
            public const int FOG_MODE = 2917;
            public const int FOG_COLOR = 2918;
            public const int DEPTH_RANGE = 2928;
            /// <summary>
            /// The only capability Enable can send.
            /// </summary>
            public const int DEPTH_TEST = 2929;
            public const int DEPTH_WRITEMASK = 2930;
            public const int DEPTH_CLEAR_VALUE = 2931;
            public const int DEPTH_FUNC = 2932;
            public const int ACCUM_CLEAR_VALUE = 2944;
            public const int STENCIL_TEST = 2960;
            public const int STENCIL_CLEAR_VALUE = 2961;
            public const int STENCIL_FUNC = 2962;
            public const int STENCIL_VALUE_MASK = 2963;
            public const int STENCIL_FAIL = 2964;
            public const int STENCIL_PASS_DEPTH_FAIL = 2965;
            public const int STENCIL_PASS_DEPTH_PASS = 2966;
            public const int STENCIL_REF = 2967;
            public const int STENCIL_WRITEMASK = 2968;
            public const int MATRIX_MODE = 2976;
            public const int NORMALIZE = 2977;
            public const int VIEWPORT = 2978;
            public const int MODELVIEW_STACK_DEPTH = 2979;
            public const int PROJECTION_STACK_DEPTH = 2980;
            public const int TEXTURE_STACK_DEPTH = 2981;
            public const int MODELVIEW_MATRIX = 2982;
            public const int PROJECTION_MATRIX = 2983;
            public const int TEXTURE_MATRIX = 2984;
            public const int ATTRIB_STACK_DEPTH = 2992;
            public const int CLIENT_ATTRIB_STACK_DEPTH = 2993;
            public const int ALPHA_TEST = 3008;
            public const int ALPHA_TEST_FUNC = 3009;
            public const int ALPHA_TEST_REF = 3010;
            public const int DITHER = 3024;
            public const int BLEND_DST = 3040;
            public const int BLEND_SRC = 3041;
            public const int BLEND = 3042;
            public const int LOGIC_OP_MODE = 3056;
            public const int INDEX_LOGIC_OP = 3057;
            public const int COLOR_LOGIC_OP = 3058;
            public const int AUX_BUFFERS = 3072;
            public const int DRAW_BUFFER = 3073;
            public const int READ_BUFFER = 3074;
            public const int SCISSOR_BOX = 3088;
            public const int SCISSOR_TEST = 3089;
            public const int INDEX_CLEAR_VALUE = 3104;
            public const int INDEX_WRITEMASK = 3105;
            public const int COLOR_CLEAR_VALUE = 3106;
            public const int COLOR_WRITEMASK = 3107;
            public const int INDEX_MODE = 3120;
            public const int RGBA_MODE = 3121;
            public const int DOUBLEBUFFER = 3122;
            public const int STEREO = 3123;
            public const int RENDER_MODE = 3136;
            public const int PERSPECTIVE_CORRECTION_HINT = 3152;
            public const int POINT_SMOOTH_HINT = 3153;
            public const int LINE_SMOOTH_HINT = 3154;
            public const int POLYGON_SMOOTH_HINT = 3155;
            public const int FOG_HINT = 3156;
            public const int TEXTURE_GEN_S = 3168;
            public const int TEXTURE_GEN_T = 3169;
            public const int TEXTURE_GEN_R = 3170;
            public const int TEXTURE_GEN_Q = 3171;
            public const int PIXEL_MAP_I_TO_I = 3184;
            public const int PIXEL_MAP_S_TO_S = 3185;
            public const int PIXEL_MAP_I_TO_R = 3186;
            public const int PIXEL_MAP_I_TO_G = 3187;
            public const int PIXEL_MAP_I_TO_B = 3188;
            public const int PIXEL_MAP_I_TO_A = 3189;
            public const int PIXEL_MAP_R_TO_R = 3190;
            public const int PIXEL_MAP_G_TO_G = 3191;
            public const int PIXEL_MAP_B_TO_B = 3192;
            public const int PIXEL_MAP_A_TO_A = 3193;
            public const int PIXEL_MAP_I_TO_I_SIZE = 3248;
            public const int PIXEL_MAP_S_TO_S_SIZE = 3249;
            public const int PIXEL_MAP_I_TO_R_SIZE = 3250;
            public const int PIXEL_MAP_I_TO_G_SIZE = 3251;
            public const int PIXEL_MAP_I_TO_B_SIZE = 3252;
            public const int PIXEL_MAP_I_TO_A_SIZE = 3253;
            public const int PIXEL_MAP_R_TO_R_SIZE = 3254;
            public const int PIXEL_MAP_G_TO_G_SIZE = 3255;
            public const int PIXEL_MAP_B_TO_B_SIZE = 3256;
            public const int PIXEL_MAP_A_TO_A_SIZE = 3257;
            public const int UNPACK_SWAP_BYTES = 3312;
            public const int UNPACK_LSB_FIRST = 3313;
            public const int UNPACK_ROW_LENGTH = 3314;
            public const int UNPACK_SKIP_ROWS = 3315;
            public const int UNPACK_SKIP_PIXELS = 3316;
            public const int UNPACK_ALIGNMENT = 3317;
            public const int PACK_SWAP_BYTES = 3328;
            public const int PACK_LSB_FIRST = 3329;
            public const int PACK_ROW_LENGTH = 3330;
            public const int PACK_SKIP_ROWS = 3331;
            public const int PACK_SKIP_PIXELS = 3332;
            public const int PACK_ALIGNMENT = 3333;
            public const int MAP_COLOR = 3344;
            public const int MAP_STENCIL = 3345;
            public const int INDEX_SHIFT = 3346;
            public const int INDEX_OFFSET = 3347;
            public const int RED_SCALE = 3348;
            public const int RED_BIAS = 3349;
            public const int ZOOM_X = 3350;
            public const int ZOOM_Y = 3351;
            public const int GREEN_SCALE = 3352;
            public const int GREEN_BIAS = 3353;
            public const int BLUE_SCALE = 3354;
            public const int BLUE_BIAS = 3355;
            public const int ALPHA_SCALE = 3356;
            public const int ALPHA_BIAS = 3357;
            public const int DEPTH_SCALE = 3358;
            public const int DEPTH_BIAS = 3359;
            public const int MAX_EVAL_ORDER = 3376;
            public const int MAX_LIGHTS = 3377;
            public const int MAX_CLIP_PLANES = 3378;
            public const int MAX_TEXTURE_SIZE = 3379;
            public const int MAX_PIXEL_MAP_TABLE = 3380;
            public const int MAX_ATTRIB_STACK_DEPTH = 3381;
            public const int MAX_MODELVIEW_STACK_DEPTH = 3382;
            public const int MAX_NAME_STACK_DEPTH = 3383;
            public const int MAX_PROJECTION_STACK_DEPTH = 3384;
            public const int MAX_TEXTURE_STACK_DEPTH = 3385;
            public const int MAX_VIEWPORT_DIMS = 3386;
            public const int MAX_CLIENT_ATTRIB_STACK_DEPTH = 3387;
            public const int SUBPIXEL_BITS = 3408;
            public const int INDEX_BITS = 3409;
            public const int RED_BITS = 3410;
            public const int GREEN_BITS = 3411;
            public const int BLUE_BITS = 3412;
            public const int ALPHA_BITS = 3413;
            public const int DEPTH_BITS = 3414;
            public const int STENCIL_BITS = 3415;
            public const int ACCUM_RED_BITS = 3416;
            public const int ACCUM_GREEN_BITS = 3417;
            public const int ACCUM_BLUE_BITS = 3418;
            public const int ACCUM_ALPHA_BITS = 3419;
            public const int NAME_STACK_DEPTH = 3440;
            public const int AUTO_NORMAL = 3456;
            public const int MAP1_COLOR_4 = 3472;
            public const int MAP1_INDEX = 3473;
            public const int MAP1_NORMAL = 3474;
            public const int MAP1_TEXTURE_COORD_1 = 3475;
            public const int MAP1_TEXTURE_COORD_2 = 3476;
            public const int MAP1_TEXTURE_COORD_3 = 3477;
            public const int MAP1_TEXTURE_COORD_4 = 3478;
            public const int MAP1_VERTEX_3 = 3479;
            public const int MAP1_VERTEX_4 = 3480;
            public const int MAP2_COLOR_4 = 3504;
            public const int MAP2_INDEX = 3505;
            public const int MAP2_NORMAL = 3506;
            public const int MAP2_TEXTURE_COORD_1 = 3507;
            public const int MAP2_TEXTURE_COORD_2 = 3508;
            public const int MAP2_TEXTURE_COORD_3 = 3509;
            public const int MAP2_TEXTURE_COORD_4 = 3510;
            public const int MAP2_VERTEX_3 = 3511;
            public const int MAP2_VERTEX_4 = 3512;
            public const int MAP1_GRID_DOMAIN = 3536;
            public const int MAP1_GRID_SEGMENTS = 3537;
            public const int MAP2_GRID_DOMAIN = 3538;
            public const int MAP2_GRID_SEGMENTS = 3539;
            public const int TEXTURE_1D = 3552;
            public const int TEXTURE_2D = 3553;
            public const int FEEDBACK_BUFFER_POINTER = 3568;
            public const int FEEDBACK_BUFFER_SIZE = 3569;
            public const int FEEDBACK_BUFFER_TYPE = 3570;
            public const int SELECTION_BUFFER_POINTER = 3571;
            public const int SELECTION_BUFFER_SIZE = 3572;
            /// <summary>
            /// TEXTURE_WIDTH shares its value 4096 with TRANSFORM_BIT, and LIGHT0 below shares
            /// 16384 with COLOR_BUFFER_BIT, so these values cannot be told apart without knowing
            /// the call they go to.
            /// </summary>
            public const int TEXTURE_WIDTH = 4096;
            public const int TEXTURE_HEIGHT = 4097;
            public const int TEXTURE_INTERNAL_FORMAT = 4099;
            public const int TEXTURE_BORDER_COLOR = 4100;
            public const int TEXTURE_BORDER = 4101;
            public const int DONT_CARE = 4352;
            public const int FASTEST = 4353;
            public const int NICEST = 4354;
            public const int LIGHT0 = 16384;
            public const int LIGHT1 = 16385;
            public const int LIGHT2 = 16386;
            public const int LIGHT3 = 16387;
            public const int LIGHT4 = 16388;
            public const int LIGHT5 = 16389;
            public const int LIGHT6 = 16390;
            public const int LIGHT7 = 16391;
            public const int AMBIENT = 4608;
            public const int DIFFUSE = 4609;
            public const int SPECULAR = 4610;
            public const int POSITION = 4611;
            public const int SPOT_DIRECTION = 4612;
            public const int SPOT_EXPONENT = 4613;
            public const int SPOT_CUTOFF = 4614;
            public const int CONSTANT_ATTENUATION = 4615;
            public const int LINEAR_ATTENUATION = 4616;
            public const int QUADRATIC_ATTENUATION = 4617;
            /// <summary>
            /// The two list modes NewList maps to.
            /// </summary>
            public const int COMPILE = 4864;
            public const int COMPILE_AND_EXECUTE = 4865;
            public const int CLEAR = 5376;
            public const int AND = 5377;
            public const int AND_REVERSE = 5378;
            public const int COPY = 5379;
            public const int AND_INVERTED = 5380;
            public const int NOOP = 5381;
            public const int XOR = 5382;
            public const int OR = 5383;
            public const int NOR = 5384;
            public const int EQUIV = 5385;
            public const int INVERT = 5386;
            public const int OR_REVERSE = 5387;
            public const int COPY_INVERTED = 5388;
            public const int OR_INVERTED = 5389;
            public const int NAND = 5390;
            public const int SET = 5391;
            public const int EMISSION = 5632;
            public const int SHININESS = 5633;
            public const int AMBIENT_AND_DIFFUSE = 5634;
            public const int COLOR_INDEXES = 5635;
            /// <summary>
            /// The matrix-stack selectors used by MatrixMode. TEXTURE, 5890, is the one chosen for
            /// TextureMatrix.
            /// </summary>
            public const int MODELVIEW = 5888;
            public const int PROJECTION = 5889;
            public const int TEXTURE = 5890;
            public const int COLOR = 6144;
            public const int DEPTH = 6145;
            public const int STENCIL = 6146;
            public const int COLOR_INDEX = 6400;
            public const int STENCIL_INDEX = 6401;
            public const int DEPTH_COMPONENT = 6402;
            public const int RED = 6403;
            public const int GREEN = 6404;
            public const int BLUE = 6405;
            public const int ALPHA = 6406;
            public const int RGB = 6407;
            public const int RGBA = 6408;
            public const int LUMINANCE = 6409;
            public const int LUMINANCE_ALPHA = 6410;
            public const int BITMAP = 6656;
            /// <summary>
            /// The fill styles PolygonMode maps its second argument to.
            /// </summary>
            public const int POINT = 6912;
            public const int LINE = 6913;
            public const int FILL = 6914;
            public const int RENDER = 7168;
            public const int FEEDBACK = 7169;
            public const int SELECT = 7170;
            /// <summary>
            /// The shading modes ShadeModel maps to.
            /// </summary>
            public const int FLAT = 7424;
            public const int SMOOTH = 7425;
            public const int KEEP = 7680;
            public const int REPLACE = 7681;
            public const int INCR = 7682;
            public const int DECR = 7683;
            public const int VENDOR = 7936;
            public const int RENDERER = 7937;
            public const int VERSION = 7938;
            public const int EXTENSIONS = 7939;
            public const int S = 8192;
            public const int T = 8193;
            public const int R = 8194;
            public const int Q = 8195;
            public const int MODULATE = 8448;
            public const int DECAL = 8449;
            public const int TEXTURE_ENV_MODE = 8704;
            public const int TEXTURE_ENV_COLOR = 8705;
            public const int TEXTURE_ENV = 8960;
            public const int EYE_LINEAR = 9216;
            public const int OBJECT_LINEAR = 9217;
            public const int SPHERE_MAP = 9218;
            public const int TEXTURE_GEN_MODE = 9472;
            public const int OBJECT_PLANE = 9473;
            public const int EYE_PLANE = 9474;
            public const int NEAREST = 9728;
            public const int LINEAR = 9729;
            public const int NEAREST_MIPMAP_NEAREST = 9984;
            public const int LINEAR_MIPMAP_NEAREST = 9985;
            public const int NEAREST_MIPMAP_LINEAR = 9986;
            public const int LINEAR_MIPMAP_LINEAR = 9987;
            public const int TEXTURE_MAG_FILTER = 10240;
            public const int TEXTURE_MIN_FILTER = 10241;
            public const int TEXTURE_WRAP_S = 10242;
            public const int TEXTURE_WRAP_T = 10243;
            public const int CLAMP = 10496;
            public const int REPEAT = 10497;
            /// <summary>
            /// These client bits reuse the values 1 and 2 of CURRENT_BIT and POINT_BIT but form
            /// their own mask family. CLIENT_ALL_ATTRIB_BITS, 65535, is 2^16 - 1, with the low
            /// sixteen bits set.
            /// </summary>
            public const int CLIENT_PIXEL_STORE_BIT = 1;
            public const int CLIENT_VERTEX_ARRAY_BIT = 2;
            public const int CLIENT_ALL_ATTRIB_BITS = 65535;
            public const int POLYGON_OFFSET_FACTOR = 32824;
            public const int POLYGON_OFFSET_UNITS = 10752;
            public const int POLYGON_OFFSET_POINT = 10753;
            public const int POLYGON_OFFSET_LINE = 10754;
            public const int POLYGON_OFFSET_FILL = 32823;
            public const int ALPHA4 = 32827;
            public const int ALPHA8 = 32828;
            public const int ALPHA12 = 32829;
            public const int ALPHA16 = 32830;
            public const int LUMINANCE4 = 32831;
            public const int LUMINANCE8 = 32832;
            public const int LUMINANCE12 = 32833;
            public const int LUMINANCE16 = 32834;
            public const int LUMINANCE4_ALPHA4 = 32835;
            public const int LUMINANCE6_ALPHA2 = 32836;
            public const int LUMINANCE8_ALPHA8 = 32837;
            public const int LUMINANCE12_ALPHA4 = 32838;
            public const int LUMINANCE12_ALPHA12 = 32839;
            public const int LUMINANCE16_ALPHA16 = 32840;
            public const int INTENSITY = 32841;
            public const int INTENSITY4 = 32842;
            public const int INTENSITY8 = 32843;
            public const int INTENSITY12 = 32844;
            public const int INTENSITY16 = 32845;
            public const int R3_G3_B2 = 10768;
            public const int RGB4 = 32847;
            public const int RGB5 = 32848;
            public const int RGB8 = 32849;
            public const int RGB10 = 32850;
            public const int RGB12 = 32851;
            public const int RGB16 = 32852;
            public const int RGBA2 = 32853;
            public const int RGBA4 = 32854;
            public const int RGB5_A1 = 32855;
            public const int RGBA8 = 32856;
            public const int RGB10_A2 = 32857;
            public const int RGBA12 = 32858;
            public const int RGBA16 = 32859;
            public const int TEXTURE_RED_SIZE = 32860;
            public const int TEXTURE_GREEN_SIZE = 32861;
            public const int TEXTURE_BLUE_SIZE = 32862;
            public const int TEXTURE_ALPHA_SIZE = 32863;
            public const int TEXTURE_LUMINANCE_SIZE = 32864;
            public const int TEXTURE_INTENSITY_SIZE = 32865;
            public const int PROXY_TEXTURE_1D = 32867;
            public const int PROXY_TEXTURE_2D = 32868;
            public const int TEXTURE_PRIORITY = 32870;
            public const int TEXTURE_RESIDENT = 32871;
            public const int TEXTURE_BINDING_1D = 32872;
            public const int TEXTURE_BINDING_2D = 32873;
            public const int VERTEX_ARRAY = 32884;
            public const int NORMAL_ARRAY = 32885;
            public const int COLOR_ARRAY = 32886;
            public const int INDEX_ARRAY = 32887;
            public const int TEXTURE_COORD_ARRAY = 32888;
            public const int EDGE_FLAG_ARRAY = 32889;
            public const int VERTEX_ARRAY_SIZE = 32890;
            public const int VERTEX_ARRAY_TYPE = 32891;
            public const int VERTEX_ARRAY_STRIDE = 32892;
            public const int NORMAL_ARRAY_TYPE = 32894;
            public const int NORMAL_ARRAY_STRIDE = 32895;
            public const int COLOR_ARRAY_SIZE = 32897;
            public const int COLOR_ARRAY_TYPE = 32898;
            public const int COLOR_ARRAY_STRIDE = 32899;
            public const int INDEX_ARRAY_TYPE = 32901;
            public const int INDEX_ARRAY_STRIDE = 32902;
            public const int TEXTURE_COORD_ARRAY_SIZE = 32904;
            public const int TEXTURE_COORD_ARRAY_TYPE = 32905;
            public const int TEXTURE_COORD_ARRAY_STRIDE = 32906;
            public const int EDGE_FLAG_ARRAY_STRIDE = 32908;
            public const int VERTEX_ARRAY_POINTER = 32910;
            public const int NORMAL_ARRAY_POINTER = 32911;
            public const int COLOR_ARRAY_POINTER = 32912;
            public const int INDEX_ARRAY_POINTER = 32913;
            public const int TEXTURE_COORD_ARRAY_POINTER = 32914;
            public const int EDGE_FLAG_ARRAY_POINTER = 32915;
            public const int V2F = 10784;
            public const int V3F = 10785;
            public const int C4UB_V2F = 10786;
            public const int C4UB_V3F = 10787;
            public const int C3F_V3F = 10788;
            public const int N3F_V3F = 10789;
            public const int C4F_N3F_V3F = 10790;
            public const int T2F_V3F = 10791;
            public const int T4F_V4F = 10792;
            public const int T2F_C4UB_V3F = 10793;
            public const int T2F_C3F_V3F = 10794;
            public const int T2F_N3F_V3F = 10795;
            public const int T2F_C4F_N3F_V3F = 10796;
            public const int T4F_C4F_N3F_V4F = 10797;
            /// <summary>
            /// All four of these are 1.
            /// </summary>
            public const int EXT_vertex_array = 1;
            public const int EXT_bgra = 1;
            public const int EXT_paletted_texture = 1;
            public const int WIN_swap_hint = 1;
            /// <summary>
            /// Each array name here carries the same value as its plain counterpart above, for
            /// example 32884 for both VERTEX_ARRAY and VERTEX_ARRAY_EXT. The COUNT entries, such as
            /// 32893, have no plain counterpart.
            /// </summary>
            public const int VERTEX_ARRAY_EXT = 32884;
            public const int NORMAL_ARRAY_EXT = 32885;
            public const int COLOR_ARRAY_EXT = 32886;
            public const int INDEX_ARRAY_EXT = 32887;
            public const int TEXTURE_COORD_ARRAY_EXT = 32888;
            public const int EDGE_FLAG_ARRAY_EXT = 32889;
            public const int VERTEX_ARRAY_SIZE_EXT = 32890;
            public const int VERTEX_ARRAY_TYPE_EXT = 32891;
            public const int VERTEX_ARRAY_STRIDE_EXT = 32892;
            public const int VERTEX_ARRAY_COUNT_EXT = 32893;
            public const int NORMAL_ARRAY_TYPE_EXT = 32894;
            public const int NORMAL_ARRAY_STRIDE_EXT = 32895;
            public const int NORMAL_ARRAY_COUNT_EXT = 32896;
            public const int COLOR_ARRAY_SIZE_EXT = 32897;
            public const int COLOR_ARRAY_TYPE_EXT = 32898;
            public const int COLOR_ARRAY_STRIDE_EXT = 32899;
            public const int COLOR_ARRAY_COUNT_EXT = 32900;
            public const int INDEX_ARRAY_TYPE_EXT = 32901;
            public const int INDEX_ARRAY_STRIDE_EXT = 32902;
            public const int INDEX_ARRAY_COUNT_EXT = 32903;
            public const int TEXTURE_COORD_ARRAY_SIZE_EXT = 32904;
            public const int TEXTURE_COORD_ARRAY_TYPE_EXT = 32905;
            public const int TEXTURE_COORD_ARRAY_STRIDE_EXT = 32906;
            public const int TEXTURE_COORD_ARRAY_COUNT_EXT = 32907;
            public const int EDGE_FLAG_ARRAY_STRIDE_EXT = 32908;
            public const int EDGE_FLAG_ARRAY_COUNT_EXT = 32909;
            public const int VERTEX_ARRAY_POINTER_EXT = 32910;
            public const int NORMAL_ARRAY_POINTER_EXT = 32911;
            public const int COLOR_ARRAY_POINTER_EXT = 32912;
            public const int INDEX_ARRAY_POINTER_EXT = 32913;
            public const int TEXTURE_COORD_ARRAY_POINTER_EXT = 32914;
            public const int EDGE_FLAG_ARRAY_POINTER_EXT = 32915;
            /// <summary>
            /// Same value as DOUBLE, 5130.
            /// </summary>
            public const int DOUBLE_EXT = 5130;
            public const int BGR_EXT = 32992;
            public const int BGRA_EXT = 32993;
            public const int COLOR_TABLE_FORMAT_EXT = 32984;
            public const int COLOR_TABLE_WIDTH_EXT = 32985;
            public const int COLOR_TABLE_RED_SIZE_EXT = 32986;
            public const int COLOR_TABLE_GREEN_SIZE_EXT = 32987;
            public const int COLOR_TABLE_BLUE_SIZE_EXT = 32988;
            public const int COLOR_TABLE_ALPHA_SIZE_EXT = 32989;
            public const int COLOR_TABLE_LUMINANCE_SIZE_EXT = 32990;
            public const int COLOR_TABLE_INTENSITY_SIZE_EXT = 32991;
            public const int COLOR_INDEX1_EXT = 32994;
            public const int COLOR_INDEX2_EXT = 32995;
            public const int COLOR_INDEX4_EXT = 32996;
            public const int COLOR_INDEX8_EXT = 32997;
            public const int COLOR_INDEX12_EXT = 32998;
            public const int COLOR_INDEX16_EXT = 32999;
            /// <summary>
            /// Shares 3057 with INDEX_LOGIC_OP above.
            /// </summary>
            public const int LOGIC_OP = 3057;
            /// <summary>
            /// Unlike every other entry this is a static readonly object, so it holds a boxed copy
            /// of TEXTURE_INTERNAL_FORMAT, 4099, created once when the type is initialised. It
            /// needs a cast to int before it can be passed where an int is expected, and it cannot
            /// appear in a switch case or a const expression.
            /// </summary>
            public static readonly object TEXTURE_COMPONENTS = TEXTURE_INTERNAL_FORMAT;
        }
    }
}
