/*
 * Calls the module's list, vector, matrix, float and socket-set helpers directly on stack values
 * and reads the results back through raw byte offsets, because the native structs have no fields,
 * only a size. Each test builds its own inputs, and the list test frees what it sets up.
 */
using Xunit;

/// <summary>
/// The data lists, the vector, matrix and float helpers, and the socket-set helpers.
/// </summary>
public unsafe class HelperTests
{
    /// <summary>
    /// Reads the int at a byte offset of a block; this is the only way to inspect Data, XData and
    /// my_fd_set here.
    /// </summary>
    private static int At(void* block, int offset) => *(int*)((nint)block + offset);

    /// <summary>
    /// Builds vectors through the module's own InitVector3, and AssertVector then reads x, y and z
    /// at offsets 0, 4 and 8.
    /// </summary>
    private static D3DXVECTOR3 Vector(float x, float y, float z)
    {
        D3DXVECTOR3 vector;
        Module.InitVector3(&vector, x, y, z);
        return vector;
    }

    private static void AssertVector(D3DXVECTOR3* vector, float x, float y, float z)
    {
        Assert.Equal(x, *(float*)vector);
        Assert.Equal(y, *(float*)((nint)vector + 4));
        Assert.Equal(z, *(float*)((nint)vector + 8));
    }

    [Fact]
    public void ListsStartWithHeadAndTailLinkedAndAreFreed()
    {
        Module.ListInit();
        Module.ListUpInit();
        // The head's next link at 4 points to the tail, and the tail's previous link at 0 points
        // back to the head.
        Assert.True((Data*)At(Module.HeadData, 4) == Module.TailData);
        Assert.True((Data*)At(Module.TailData, 0) == Module.HeadData);
        // The head's previous link and the tail's next link are both 0, the tail's ints at 8, 12
        // and 16 hold -999, and the one at 20 holds 0.
        Assert.Equal(new[] { 0, 0, -999, -999, -999, 0 }, new[] { At(Module.HeadData, 0), At(Module.TailData, 4), At(Module.TailData, 8), At(Module.TailData, 12), At(Module.TailData, 16), At(Module.TailData, 20) });
        Assert.True((XData*)At(Module.XHeadData, 4) == Module.XTailData);
        Assert.True((XData*)At(Module.XTailData, 0) == Module.XHeadData);
        Assert.Equal(new[] { 0, 0, 101 }, new[] { At(Module.XHeadData, 0), At(Module.XTailData, 4), At(Module.XTailData, 8) });
        Module.DataAllFree();
    }

    [Fact]
    public void VectorResultsMayAliasTheirInputs()
    {
        var left = Vector(1, 2, 3);
        var right = Vector(4, 5, 6);
        // Here the output is the first argument and is also returned: (1,2,3)+(4,5,6) is written
        // over left as (5,7,9).
        AssertVector(Module.AddVector3(&left, &left, &right), 5, 7, 9);
        AssertVector(&left, 5, 7, 9);

        left = Vector(5, 2, 1);
        right = Vector(1, 1, 1);
        // Here the output is the last argument: (5,2,1)-(1,1,1) is written over right as (4,1,0).
        AssertVector(Module.SubtractVector3(&left, &right, &right), 4, 1, 0);
        AssertVector(&right, 4, 1, 0);
    }

    [Fact]
    public void DivisionUsesTheInverseAndZeroGivesInfinityOrNaN()
    {
        var vector = Vector(2, 6, 8);
        D3DXVECTOR3 result;
        AssertVector(Module.DivideVector3(&vector, &result, 4), 0.5f, 1.5f, 2);

        vector = Vector(2, 0, -8);
        // Through the inverse, 1/0 is +infinity: 2 times that is +infinity, 0 times it is NaN and
        // -8 times it is -infinity.
        AssertVector(Module.DivideVector3(&vector, &result, 0), float.PositiveInfinity, float.NaN, float.NegativeInfinity);
    }

    [Fact]
    public void LengthAndDot()
    {
        var vector = Vector(3, 4, 0);
        Assert.Equal(5f, Module.D3DXVec3Length(&vector));

        var left = Vector(1, 2, 3);
        var right = Vector(4, 5, 6);
        // 1*4 + 2*5 + 3*6 = 32.
        Assert.Equal(32f, Module.D3DXVec3Dot(&left, &right));
    }

    [Fact]
    public void IdentityOverwritesGarbage()
    {
        // Filling with NaN first proves that every element is written, not just the diagonal.
        D3DXMATRIX matrix;
        for (int i = 0; i < 16; i++)
        {
            ((float*)&matrix)[i] = float.NaN;
        }

        Assert.True(Module.D3DXMatrixIdentity(&matrix) == &matrix);
        for (int i = 0; i < 16; i++)
        {
            // Indices 0, 5, 10 and 15 (i % 5 == 0) are the diagonal of the row-major 4x4 matrix.
            Assert.Equal(i % 5 == 0 ? 1f : 0f, ((float*)&matrix)[i]);
        }
    }

    [Fact]
    public void FloatHelpersKeepBitsAndFollowTheDoubleMaths()
    {
        // A NaN bit pattern with a payload shows that the value is copied as raw bits, not
        // converted.
        ushort source = 0x7E01;
        ushort target = 0;
        Module.AssignFloat16((D3DXFLOAT16*)&target, (D3DXFLOAT16*)&source);
        Assert.Equal(0x7E01, target);

        Assert.Equal(4f, Module.sqrtf(16));
        Assert.True(float.IsNaN(Module.sqrtf(-1)));
        // acos(0) is pi/2, rounded to float; an input above 1 gives NaN.
        Assert.Equal(1.5707964f, Module.acosf(0));
        Assert.True(float.IsNaN(Module.acosf(1.0001f)));
        Assert.Equal(1f, Module.sin(1.5707964f));
        Assert.Equal(0.5, Module.sin(System.Math.PI / 6), 12);
    }

    [Fact]
    public void SocketSetsAppendUpTo64AndRemoveTheFirstMatchInOrder()
    {
        my_fd_set set;
        *(int*)&set = 99;
        Module.MY_FD_ZERO(&set);
        Assert.Equal(0, At(&set, 0));

        foreach (uint fd in new uint[] { 7, 8, 7, 9 })
        {
            Module.MY_FD_SET(fd, &set);
        }

        // After adding 7, 8, 7 and 9 the count is 4; clearing 7 removes only the first 7 and
        // shifts 8, 7 and 9 down, so the count becomes 3. Clearing the absent 5 then changes
        // nothing.
        Module.MY_FD_CLR(7, &set);
        Assert.Equal(new[] { 3, 8, 7, 9 }, new[] { At(&set, 0), At(&set, 4), At(&set, 8), At(&set, 12) });
        Module.MY_FD_CLR(5, &set);
        Assert.Equal(new[] { 3, 8, 7, 9 }, new[] { At(&set, 0), At(&set, 4), At(&set, 8), At(&set, 12) });

        // The 3 entries plus 61 of these fill all 64 slots, so the last slot at 4 + 63*4 = 256
        // holds 160, and 161 to 169 are dropped.
        for (uint fd = 100; fd < 170; fd++)
        {
            Module.MY_FD_SET(fd, &set);
        }

        Assert.Equal(64, At(&set, 0));
        Assert.Equal(160, At(&set, 256));
    }
}
