/*
 * Tests the angular grid used for balloons and the 3D placement math. ResolutionDescriptor turns a
 * symmetry, a front-half flag and meridian and parallel steps into a numbered list of points. The
 * tests check the point count and that list order matches GetPointFromMerPar. They also check how
 * GetInterpolatedPoint finds neighbours and folds mirrored angles, and that a saved grid reads
 * back. The System3D tests check that TransformTo undoes TransformFrom and that nested tilts add,
 * and Matrix3D turns a vector in place through the array the vector exposes.
 */
using System;
using ALSAZO.Base.MemoryStream;
using ALSAZO.Math;
using ALSAZO.Math.Balloon;
using Xunit;

public class MathBalloonGridTests
{
    [Fact]
    public void AngleListHasOnePointPerGridPointWithSinglePoles()
    {
        // Full sphere at 5 degrees: 72 meridians on the 35 inner parallels plus both poles.
        ResolutionDescriptor cFull = new ResolutionDescriptor(Symmetry.SphereFull, false, 5, 5);
        cFull.GetAngleList(out double[] daPar, out double[] daMer);
        Assert.Equal(72 * 35 + 2, daPar.Length);
        Assert.Equal(cFull.GetPoints(), daMer.Length);
        // The balloon calculation takes point 0 as on-axis; the export compares the back pole with PI.
        Assert.Equal(0.0, daPar[0]);
        Assert.Equal(0.0, daMer[0]);
        Assert.Equal(Math.PI, daPar[daPar.Length - 1]);

        // Front half only: parallels 0..90, one pole.
        ResolutionDescriptor cHalf = new ResolutionDescriptor(Symmetry.None, true, 5, 5);
        // The short overload returns grid indices rather than radians, the form GetPointFromMerPar
        // takes.
        cHalf.GetAngleList(out short[] naPar, out short[] naMer);
        // Parallels 5 to 90 degrees give 18 rings of 72 meridians, plus the single front pole, for
        // 1297 points.
        Assert.Equal(72 * 18 + 1, naPar.Length);
        // Each listed point maps back to its own position in the list, so list order is the point
        // numbering.
        for (int i = 0; i < naPar.Length; i++)
            Assert.Equal(i, cHalf.GetPointFromMerPar(naMer[i], naPar[i]));
    }

    [Fact]
    public void InterpolationFindsGridPointsAndFoldsSymmetry()
    {
        ResolutionDescriptor cRes = new ResolutionDescriptor(Symmetry.HalfHorizontal, false, 10, 10);
        double dDeg = Math.PI / 180;

        // 30 and 40 degrees lie on the 10 degree grid at meridian index 3 and parallel index 4, so
        // one point takes the whole weight and the call returns 0.
        Assert.Equal(0, cRes.GetInterpolatedPoint(30 * dDeg, 40 * dDeg, out int[] iaPnts, out double[] daWeights));
        Assert.Equal(cRes.GetPointFromMerPar(3, 4), iaPnts[0]);
        Assert.Equal(1.0, daWeights[0], 9);

        // Between grid points the weights split and sum to 1; -35 degrees mirrors onto +35.
        cRes.GetInterpolatedPoint(-35 * dDeg, 45 * dDeg, out iaPnts, out daWeights);
        // Mirrored to 35 degrees, the point lies midway between meridians 30 and 40 and parallels
        // 40 and 50, so each of the four corners weighs 0.25, the fourth being corner (4, 5).
        Assert.Equal(1.0, daWeights[0] + daWeights[1] + daWeights[2] + daWeights[3], 9);
        Assert.Equal(0.25, daWeights[3], 9);
        Assert.Equal(cRes.GetPointFromMerPar(4, 5), iaPnts[3]);

        // Behind a front-half grid there is nothing to interpolate.
        ResolutionDescriptor cHalf = new ResolutionDescriptor(Symmetry.None, true, 10, 10);
        // 120 degrees is past the 90 degree limit of a front-half grid, so a nonzero code is
        // returned.
        Assert.NotEqual(0, cHalf.GetInterpolatedPoint(0, 120 * dDeg, out iaPnts, out daWeights));
    }

    [Fact]
    public void SavedGridLoadsBackEqual()
    {
        ByteStream cStream = new ByteStream();
        new ResolutionDescriptor(Symmetry.Quarter, true, 10, 5).SaveToTarget(cStream);
        // A marker written after the grid checks that loading consumes exactly the grid's bytes
        // and leaves the stream at the marker.
        cStream.PutInt32(12345);
        cStream.SetAddr(0);
        ResolutionDescriptor cRes = new ResolutionDescriptor();
        Assert.Equal(0, cRes.LoadFromSource(cStream));
        Assert.Equal(12345, cStream.GetInt32());
        Assert.Equal(Symmetry.Quarter, cRes.Symmetry);
        Assert.True(cRes.FrontHalfOnly);
        // The meridian and parallel steps come back in degrees, as given.
        Assert.Equal(10.0, cRes.MerRes);
        Assert.Equal(5.0, cRes.ParRes);
    }
}

public class MathSystem3DTests
{
    [Fact]
    public void TransformToUndoesTransformFrom()
    {
        System3D cBox = new System3D();
        cBox.Position = new Vector3D(1, -2, 3);
        cBox.Angles.Set(0.4, -0.3, 0.2);

        System3D cSource = new System3D();
        cSource.Position = new Vector3D(0.5, 0.25, -1);
        cSource.Angles.Set(-0.1, 0.6, 0.3);

        System3D cWorld = cSource.CopyDeep();
        // TransformFrom takes the source, given relative to the box, into the box's outer
        // coordinates; the NotEqual check makes sure it moved before TransformTo undoes it.
        cWorld.TransformFrom(cBox);
        Assert.NotEqual(cSource.Position[0], cWorld.Position[0], 6);
        cWorld.TransformTo(cBox);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(cSource.Position[i], cWorld.Position[i], 9);
            Assert.Equal(cSource.Angles[i], cWorld.Angles[i], 9);
        }

        // Turns about the same axis add up, and the main axis (-y) is tilted upwards by Angles[1].
        System3D cTilt = new System3D();
        cTilt.Angles.Set(0, 0.2, 0);
        System3D cInner = new System3D();
        cInner.Position = new Vector3D(0, -1, 0);
        cInner.Angles.Set(0, 0.3, 0);
        cInner.TransformFrom(cTilt);
        // Angles of 0.2 and 0.3 about the same axis give 0.5, and the point 1 m along −y rises to
        // sin(0.2) ≈ 0.199 in z.
        Assert.Equal(0.5, cInner.Angles[1], 9);
        Assert.Equal(Math.Sin(0.2), cInner.Position[2], 9);
    }

    [Fact]
    public void TurnRotatesTheVectorThroughItsLiveArray()
    {
        Matrix3D cRot = new Matrix3D();
        // A quarter turn by the first angle carries (0, −1, 0) to (1, 0, 0).
        cRot.SetAngles3d(Math.PI / 2, 0, 0);
        Vector3D cVec = new Vector3D(0, -1, 0);
        // GetArrayRef exposes the vector's own storage, so Turn3dv changes cVec in place.
        cRot.Turn3dv(cVec.GetArrayRef(), false);
        Assert.Equal(1.0, cVec[0], 9);
        Assert.Equal(0.0, cVec[1], 9);
        // Passing true applies the inverse turn and brings the vector back to (0, −1, 0).
        cRot.Turn3dv(cVec.GetArrayRef(), true);
        Assert.Equal(-1.0, cVec[1], 9);
    }
}
