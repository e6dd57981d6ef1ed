using System;

using Torrimex.Navsuite.UserObjects;
using Xunit;

namespace UserObjects.Tests
{
  public class QueryTests
  {
    [Fact]
    public void LoadByFlagsTakesFlagsThenMask()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        space.Add(UserObjectAction.Create, "Anchor", TestSpace.Point(41, -70), UserObjectFlags.Anchor, false);
        Guid plain = space.Add(UserObjectAction.Create, "Plain", TestSpace.Point(42, -70), 0, false);
        SUserObject[] res = (SUserObject[]) space.Run(new LoadUserObjectCmd(
          new UserObjectFlags[] { 0, UserObjectFlags.Anchor }));
        Assert.Single(res);
        Assert.Equal(plain, res[0].ID);
      }
    }
  }
}
