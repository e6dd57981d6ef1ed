using System;

using Torrimex.Navsuite.UserObjects;
using Xunit;

namespace UserObjects.Tests
{
  public class CommandTests
  {
    [Fact]
    public void ImportOfTakenNameTriesNameSlashOneToNine()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        space.Add(UserObjectAction.Create, "Buoy", TestSpace.Point(41, -70), 0, false);
        Guid first = Guid.Empty, last = Guid.Empty;
        for (int i = 1; i <= 9; ++i)
        {
          last = space.Add(UserObjectAction.Import, "Buoy", TestSpace.Point(41 + i * 0.01, -70), 0, false);
          if (i == 1) first = last;
        }
        Assert.Equal("Buoy/1", space.Load(first).Name);
        Assert.Equal("Buoy/9", space.Load(last).Name);
      }
    }

    [Fact]
    public void ChainSavesWhenALaterStepModifies()
    {
      using (TestSpace space = new TestSpace())
      {
        space.Start();
        Guid id = space.Add(UserObjectAction.Create, "Reef", TestSpace.Point(41, -70), 0, false);
        UserObjectCmd cmd = new UserObjectCmd(UserObjectAction.Display, id, true, null);
        cmd.Next(UserObjectAction.ColorID, (byte) 4);
        space.Run(cmd);
        Assert.Contains("Modified " + id, space.Events);
      }
    }
  }
}
