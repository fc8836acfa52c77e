/*
 * Writes six ints to a memory stream, reads them back through ChestData.Read, and checks each
 * lands in its field in column order.
 */
using System.IO;
using Xunit;

public class DataRowTests
{
    [Fact]
    public void ChestDataReadsItsSixColumnsInFileOrder()
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(stream);
        foreach (int value in new[] { 7, 10, 20, 101, 102, 103 }) writer.Write(value);
        // Rewinds the stream, or the reader would start at its end.
        stream.Position = 0;

        ChestData row = new ChestData();
        row.Read(new BinaryReader(stream));

        Assert.Equal(new[] { 7, 10, 20, 101, 102, 103 },
            new[] { row.Index, row.Level_Min, row.Level_Max, row.Reward_4La, row.Reward_4Ph, row.Reward_4Re });
    }
}
