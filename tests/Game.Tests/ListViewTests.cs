using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The recycled list view that the screens' lists use: a row object per entry in view, filled by
// the screen's callback, and the same rows reused when the view moves or the list changes.
public class ListViewTests
{
    [Fact]
    public void ARecycledListShowsOneRowPerEntryInViewAndReusesItsRows()
    {
        GameObject go = EngineLoop.Place("ListViewTest", typeof(UIDraggableRecyclePanel), null);
        UIDraggableRecyclePanel panel = go.GetComponent<UIDraggableRecyclePanel>();
        List<string> entries = new List<string>();
        for (int i = 0; i < 25; ++i)
            entries.Add("entry " + i);
        UIDraggableRecyclePanel.ChangeIndexDelegate fill = (item, index) => item.Target.GetComponent<UILabel>().text = entries[index];

        panel.Init(3, fill);
        Assert.Equal(new[] { "entry 0", "entry 1", "entry 2" }, Shown(go));

        panel.Init(entries.Count, fill);
        List<UIListItem> rows = new List<UIListItem>(go.GetComponentsInChildren<UIListItem>());
        Assert.Equal(10, rows.Count);
        Assert.Equal("entry 9", Shown(go)[9]);

        panel.ViewItemByIndex(20);
        Assert.Equal(rows, new List<UIListItem>(go.GetComponentsInChildren<UIListItem>()));
        Assert.Equal("entry 15", Shown(go)[0]);
        Assert.Equal(24, rows[9].Index);

        entries[24] = "changed";
        panel.Refresh();
        Assert.Equal("changed", Shown(go)[9]);

        panel.RemoveAll();
        Assert.Empty(Shown(go));
        Object.DestroyImmediate(go);
    }

    static string[] Shown(GameObject list)
    {
        List<string> texts = new List<string>();
        foreach (UIListItem row in list.GetComponentsInChildren<UIListItem>())
            texts.Add(row.Target.GetComponent<UILabel>().text);
        return texts.ToArray();
    }
}
