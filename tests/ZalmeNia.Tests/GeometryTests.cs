using System;
using ZalmeNia.Core;
using Xunit;

namespace ZalmeNia.Tests
{
    public class GeometryTests
    {
        [Fact]
        public void Vector2dOrdersByXThenY()
        {
            Assert.True(new Vector2d(1, 5).CompareTo(new Vector2d(2, 0)) < 0);
            Assert.True(new Vector2d(1, 5).CompareTo(new Vector2d(1, 4)) > 0);
            Assert.Equal(0, new Vector2d(1, 4).CompareTo(new Vector2d(1, 4)));
            Assert.Throws<InvalidCastException>(() => new Vector2d(1, 4).CompareTo("x"));
        }
    }
}
