/*
 * Lays shop items out on pages. Add fills the current page until it holds MaxPageItems items, then
 * creates a new page from PagePrefab. Next, Prev and Set move the centering control between the
 * pages kept in Pages.
 */
using UnityEngine;
using System.Collections.Generic;

public class PageContaner : UIGrid
{

    public GameObject PagePrefab;

    public GameObject ItemPrefab;

    public int MaxPageItems;

    [HideInInspector]
    public ShopPage Current;

    public UICenterOnChild CenterController;

    public List<ShopPage> Pages = new List<ShopPage>();

    public ShopItem Add()
    {
        // With MaxPageItems 4, items one to four share the first page and the fifth opens a second
        // one.
        var needPage = Current == null || Current.Items.Count >= MaxPageItems;
        
        if (needPage)
        {
            var pageObj =  NGUITools.AddChild(gameObject, PagePrefab);

            Current = pageObj.GetComponent<ShopPage>();
            Pages.Add(Current);
        }

        GameObject itemObj = NGUITools.AddChild(Current.Grid.gameObject, ItemPrefab);

        ShopItem item = itemObj.GetComponent<ShopItem>();

        Current.Items.Add(item);

        Current.Grid.repositionNow = true;

        repositionNow = true;

        return item;
    }

    public void Next()
    {
        if (CenterController.centeredObject == null)
        {
            // With nothing centered, Next jumps to the second page if there is one, otherwise to
            // the first.
            Set(Pages[Pages.Count > 1 ? 1 : 0]);
            return;
        }

        // A centered object that is not a listed page gives index -1, so Next then centers the
        // first page.
        int index = Pages.IndexOf(CenterController.centeredObject.GetComponent<ShopPage>());

        if (index < Pages.Count - 1) Set(Pages[index + 1]);
    }

    public void Prev()
    {
        if (CenterController.centeredObject == null)
        {
            Set(Pages[0]);
            return;
        }

        int index = Pages.IndexOf(CenterController.centeredObject.GetComponent<ShopPage>());

        if (index > 0) Set(Pages[index - 1]);
    }

    public void Set(ShopPage page)
    {
        CenterController.setCenteredObject = page.transform;
        CenterController.Recenter();
    }
}
