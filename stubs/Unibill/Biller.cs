// Stand-in for the Unibill billing plugin: the types GYPay names (PurchasableItem, PurchaseEvent,
// UnibillState) and a biller that answers every purchase unpaid. Written from GYPay's calls only.
// Nothing in the game, the player or a setting makes it pay: only a test's own call to
// Biller.PayNextPurchaseForTest() lets the next purchase through.
using System;
using UnityEngine;

/// <summary>A product of the store; the catalogue has one per GYPay pay point.</summary>
public class PurchasableItem
{
    public readonly string Id;

    public PurchasableItem(string id)
    {
        Id = id;
    }
}

/// <summary>What a paid purchase reports: the item bought.</summary>
public class PurchaseEvent
{
    public readonly PurchasableItem PurchasedItem;

    public PurchaseEvent(PurchasableItem item)
    {
        PurchasedItem = item;
    }
}

public enum UnibillState
{
    SUCCESS
}

/// <summary>
/// The billing service. One handler per answer (the scene's GYPay sets them), answered at once:
/// cancelled (the player did not pay) unless a test asked for the next purchase to be paid.
/// GYPay only buys items of AllItems and never gets onFailed.
/// </summary>
public static class Biller
{
    /// <summary>The store's catalogue: items "0".."11", one for each pay point GYPay.PayRes knows.</summary>
    public static readonly PurchasableItem[] AllItems = MakeItems(12);

    public static Action<UnibillState> onBillerReady;
    public static Action<PurchaseEvent> onPurchased;
    public static Action<PurchasableItem> onFailed;
    public static Action<PurchasableItem> onCancelled;

    static bool payNext;

    static Biller()
    {
        Host.Resetting += () =>
        {
            payNext = false;
            onBillerReady = null;
            onPurchased = null;
            onFailed = null;
            onCancelled = null;
        };
    }

    static PurchasableItem[] MakeItems(int count)
    {
        PurchasableItem[] items = new PurchasableItem[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = new PurchasableItem(i.ToString());
        }
        return items;
    }

    public static void Initialise()
    {
        if (onBillerReady != null)
        {
            onBillerReady(UnibillState.SUCCESS);
        }
    }

    /// <summary>For tests only: the next purchase is answered as paid.</summary>
    public static void PayNextPurchaseForTest()
    {
        payNext = true;
    }

    public static void Purchase(PurchasableItem item)
    {
        if (payNext)
        {
            payNext = false;
            Debug.Log("Unibill stand-in: purchase " + item.Id + " paid");
            if (onPurchased != null) onPurchased(new PurchaseEvent(item));
            return;
        }
        Debug.Log("Unibill stand-in: purchase " + item.Id + " not paid");
        if (onCancelled != null) onCancelled(item);
    }
}
