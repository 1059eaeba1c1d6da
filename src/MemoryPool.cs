/*
 * Pre-creates a fixed number of inactive copies of one prefab and lends them out by flipping a
 * per-slot flag together with the copy's active state. Create destroys any earlier table and fills
 * a new one. NewItem takes the first free slot, RemoveItem and ClearItem give slots back, and
 * enumeration yields only slots that are currently lent. Dispose destroys every copy and drops the
 * table. The pool never grows, so once every slot is lent NewItem returns null.
 */
using UnityEngine;
using System.Collections;
using System;

public class MemoryPool : IEnumerable,IDisposable
{
    /// <summary>
    /// Null until Create runs and again after Dispose; every method but Create then returns early
    /// or yields nothing.
    /// </summary>
    private Item[] table;

    public IEnumerator GetEnumerator()
    {
        if (table == null) yield break;

        int count = table.Length;

        for (int i = 0; i < count; ++i)
        {
			Item item = table[i];
			if (item.active) {
				yield return item.gameObject;
			}
        }
    }
    public void Create(UnityEngine.Object original,int count)
    {
        // Calling Create a second time destroys the previous copies first, so they are not left
        // orphaned in the scene.
        this.Dispose();

        table = new Item[count];

        for (int i = 0; i < count; ++i)
        {
            Item item = new Item();
            item.active = false;
            item.gameObject = GameObject.Instantiate(original) as UnityEngine.GameObject;
            // Copies start hidden so that only NewItem makes them visible.
            item.gameObject.SetActive(false);
            table[i] = item;
        }
    }
    /// <summary>
    /// Linear scan where the first free slot wins. For example, with three slots and only slot 0
    /// lent, slot 1 is returned. A count of 0 from Create always gives null.
    /// </summary>
    public GameObject NewItem()
    {
        if (table == null)
            return null;

        int count = table.Length;

        for (int i = 0; i < count; ++i)
        {
			Item item = table[i];
			if (item.active == false) {
				item.active = true;
				item.gameObject.SetActive (true);
				return item.gameObject;
			}
        }

        return null;
    }
    /// <summary>
    /// Matches by reference and stops at the first match; an object that did not come from this
    /// pool is ignored.
    /// </summary>
    public void RemoveItem(GameObject gameObject)
    {
        if (table == null || gameObject == null)
            return;

        int count = table.Length;

        for (int i = 0; i < count; ++i)
        {
			Item item = table[i];
			if (item.gameObject == gameObject) {
				item.active = false;
				item.gameObject.SetActive (false);
                break;
			}
        }
    }
    public void ClearItem()
    {
        if (table == null)
            return;

        int count = table.Length;

        for (int i = 0; i < count; ++i)
        {
			Item item = table[i];
			// Guards against empty slots, unlike the other loops.
			if (item != null && item.active) {
				item.active = false;
                item.gameObject.SetActive(false);
			}
        }
    }

    public void Dispose()
    {
        if (table == null)
            return;

        int count = table.Length;
        for (int i = 0; i < count; ++i)
        {
            Item item = table[i];
            // Unity's Object.Destroy takes effect at the end of the current frame, so the objects
            // still exist until then.
            GameObject.Destroy(item.gameObject);
        }

        table = null;
    }
    /// <summary>
    /// Reparents every copy, lent or not, so the hierarchy stays grouped under one transform.
    /// </summary>
    public void SetParent(Transform tr)
    {
        if (table == null)
            return;

        int count = table.Length;

        for (int i = 0; i < count; ++i)
        {
            Item item = table[i];
            item.gameObject.transform.parent = tr;
        }
    }



    /// <summary>
    /// One slot: the copy plus the flag that records whether it is lent out.
    /// </summary>
    private class Item
    {
        public bool active;
        public UnityEngine.GameObject gameObject;
    }
}
