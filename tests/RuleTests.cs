/*
 * Checks the app's own helper rules with xUnit: ID-card, phone and email checks in SelbenexUtil,
 * the opt readers on LitJson's JsonData, the static Messenger event table, and cell reuse in
 * SelbenexCachedListView. The first three tests are plain calls with fixed inputs. The list-view
 * test builds a small Unity ScrollRect hierarchy by hand, advances a frame through UnityHost.Frame
 * after each change, and reads the shown cells back with the Texts helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using Selbenex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The app's own rules that the jobs rest on: ID-card and phone checks, the JSON readers, Messenger, the list view.</summary>
public class RuleTests
{
    [Fact]
    public void IdCardPhoneAndEmailChecks()
    {
        // An 18-digit number ends in a check character, and a lower-case x is accepted as well as
        // X.
        Assert.True(SelbenexUtil.IsIDCard18("11010519491231002X"));
        Assert.True(SelbenexUtil.IsIDCard18("11010519491231002x"));
        Assert.False(SelbenexUtil.IsIDCard18("110105194912310021"));   // wrong check digit
        Assert.False(SelbenexUtil.IsIDCard18("11010519491331002X"));   // no 13th month
        // The 15-digit form has a two-digit year and no check character; changing its month digits
        // to 13 makes it fail.
        Assert.True(SelbenexUtil.IsIDCard15("110105491231002"));
        Assert.False(SelbenexUtil.IsIDCard15("110105491301002"));
        // Both lengths give the same yyyy-MM-dd birth text, so the two-digit year of the 15-digit
        // form is read with a 19 prefix.
        Assert.Equal("1949-12-31", SelbenexUtil.GetBirthByIDCard("11010519491231002X"));
        Assert.Equal("1949-12-31", SelbenexUtil.GetBirthByIDCard("110105491231002"));
        // A phone number passes only with 11 digits and an accepted leading pair: a 12 prefix
        // fails, and so does one digit fewer.
        Assert.True(SelbenexUtil.IsPhoneNum("13812345678"));
        Assert.False(SelbenexUtil.IsPhoneNum("12812345678"));
        Assert.False(SelbenexUtil.IsPhoneNum("1381234567"));
        Assert.True(SelbenexUtil.IsEmail("mama.li@example.com"));
        Assert.False(SelbenexUtil.IsEmail("mama.li@"));
    }

    [Fact]
    public void JsonReadersGiveDefaultsAndConvertKinds()
    {
        // Values are stored with mixed kinds so each reader has to convert: a number read as text,
        // text read as numbers, and a JSON null.
        JsonData d = JsonMapper.ToObject("{\"n\":12,\"s\":\"7\",\"z\":null,\"f\":\"1.5\"}");
        Assert.Equal("12", d.optString("n"));
        Assert.Equal(7, d.optInt("s"));
        // A missing key gives the empty string when no default is passed, while a null value falls
        // back to the default that is given.
        Assert.Equal("", d.optString("missing"));
        Assert.Equal("x", d.optString("z", "x"));
        Assert.Equal(3, d.optInt("missing", 3));
        Assert.Equal(1.5f, d.optFloat("f", -1));
        Assert.Equal(-1f, d.optFloat("missing", -1));
    }

    [Fact]
    public void MessengerAddsBroadcastsAndRemovesListeners()
    {
        List<string> got = new List<string>();
        Callback<string, int> onEvent = (s, i) => got.Add(s + i);
        // Messenger.eventTable is static, so the test removes its listener again to leave the
        // table as it found it.
        Messenger.AddListener("test_event", onEvent);
        Assert.True(Messenger.eventTable.ContainsKey("test_event"));
        Messenger.Broadcast("test_event", "a", 1);
        // The event already has a listener taking a string and an int, and adding a parameterless
        // one under the same name throws.
        Assert.ThrowsAny<Exception>(() => Messenger.AddListener("test_event", () => { }));
        Messenger.RemoveListener("test_event", onEvent);
        // Removing the only listener drops the event name from the table, so the later broadcast
        // reaches nobody and got keeps just a1.
        Assert.False(Messenger.eventTable.ContainsKey("test_event"));
        Messenger.Broadcast("test_event", "b", 2);
        Assert.Equal(new[] { "a1" }, got);
    }

    [Fact]
    public void ListViewGivesEachItemACellAndReusesCells()
    {
        GameObject root = new GameObject("List");
        ScrollRect scroll = root.AddComponent<ScrollRect>();
        GameObject viewport = new GameObject("Viewport");
        viewport.transform.SetParent(root.transform);
        GameObject content = new GameObject("Content");
        content.transform.SetParent(viewport.transform);
        scroll.viewport = viewport.GetComponent<RectTransform>();
        scroll.content = content.GetComponent<RectTransform>();
        // The viewport is 1000 units tall and each cell 80, so all three items fit at once and
        // each gets an active cell.
        viewport.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 1000);
        SelbenexCachedListView list = root.AddComponent<SelbenexCachedListView>();
        GameObject cell = new GameObject("DateText");
        cell.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 80);
        cell.AddComponent<Text>();
        cell.AddComponent<SelbenexDateText>();

        // Each item is a JsonData with a number and a unit, and its cell shows them joined, such
        // as 1年.
        List<object> data = Enumerable.Range(1, 3).Select(i => (object)Item(i)).ToList();
        list.InitWith(data, cell);
        // The frame lets the list lay out and fill its cells before they are read.
        UnityHost.Frame();
        Assert.Equal(new[] { "1年", "2年", "3年" }, Texts(content));

        // Removing the middle item closes the gap; adding item 4 then reuses the freed cell
        // instead of creating a fourth, which the count including inactive cells confirms.
        list.RemoveDataAndUpdateView(data[1]);
        UnityHost.Frame();
        Assert.Equal(new[] { "1年", "3年" }, Texts(content));
        list.AddListDataAndUpdateView(new List<object> { Item(4) });
        UnityHost.Frame();
        Assert.Equal(new[] { "1年", "3年", "4年" }, Texts(content));
        Assert.Equal(3, content.GetComponentsInChildren<SelbenexDateText>(true).Length);   // the removed cell came back
        // Each cell keeps a link back to the list that owns it.
        Assert.Same(list, content.GetComponentInChildren<SelbenexDateText>().ViewParent);
    }

    /// <summary>
    /// Builds one list item with the number and unit fields that SelbenexDateText shows.
    /// </summary>
    static JsonData Item(int i)
    {
        JsonData d = new JsonData();
        d["number"] = i;
        d["type"] = "年";
        return d;
    }

    static string[] Texts(GameObject content)
    {
        // Only active cells count, ordered by descending local y so the top row comes first.
        return content.GetComponentsInChildren<SelbenexDateText>().Where(c => c.gameObject.activeInHierarchy)
            .OrderBy(c => -c.transform.localPosition.y).Select(c => c.mText.text).ToArray();
    }
}
