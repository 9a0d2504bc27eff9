using System.Collections.Generic;
using System.Reflection;
using Xunit;

public class PlayerInfoTests
{
    [Fact]
    public void SavedPlayerInfoLoadsBackWithEveryField()
    {
        // Every field, private ones included, gets a value that is not its default.
        var saved = new PlayerInfo();
        var fields = typeof(PlayerInfo).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        int number = 1;
        foreach (var field in fields)
        {
            if (field.FieldType == typeof(int)) field.SetValue(saved, number++);
            else if (field.FieldType == typeof(bool)) field.SetValue(saved, true);
            else if (field.FieldType == typeof(string)) field.SetValue(saved, "Kim");
            else field.SetValue(saved, new Dictionary<int, int> { { 4242, 1 }, { -7, 3 } });
        }

        saved.Save();
        var loaded = PlayerInfo.Load();

        foreach (var field in fields)
            Assert.Equal(field.GetValue(saved), field.GetValue(loaded));
    }
}
