using Autodesk.Revit.DB;
using VALVANIA.Revit.RaisedFloor.Common;
using Xunit;

namespace VALVANIA.Revit.RaisedFloor.Tests
{
    public class XYZExtensionsTests
    {
        [Fact]
        public void IsEqual_HoldsForPointsWithinAHundredthOfAFootOnly()
        {
            // 1.6 and 2.4 ft are 244 mm apart; 2.4999 and 2.5001 ft lie on either side of a half.
            Assert.False(new XYZ(1.6, 0, 0).IsEqual(new XYZ(2.4, 0, 0)));
            Assert.True(new XYZ(2.4999, 1, 0).IsEqual(new XYZ(2.5001, 1, 0)));
        }
    }
}
