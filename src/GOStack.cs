/*
 * Pools copies of one template GameObject under an optional parent. The constructor makes size
 * inactive copies up front, Get hands out the first inactive one or clones a new one when all are
 * in use, and Reset deactivates every pooled object to give them back. Get never activates what it
 * returns, so the caller must activate it or the same object comes back next call.
 */
using UnityEngine;
using System.Collections.Generic;

public class GOStack
{
    private GameObject parent;
    private GameObject template;
    private List<GameObject > objects = new List<GameObject>();

    public GOStack(GameObject parent, GameObject template, int size = 20)
    {
        this.parent = parent;
        this.template = template;
        for (int i = 0; i < size; i++)
        {
            objects.Add(GameObject.Instantiate(template));
            objects[i].SetActive(false);
            if (parent!= null)
            {
                objects[i].transform.SetParent(parent.transform);
            }
        }
    }

    public void Reset()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            objects[i].SetActive(false);
        }
    }

    public GameObject Get()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            if (!objects[i].activeSelf)
            {              
                return objects[i];
            }
        }

        // Unlike the copies made in the constructor, this one is not deactivated.
        objects.Add(GameObject.Instantiate(template));

        if (parent != null)
        {
            objects[objects.Count-1].transform.SetParent(parent.transform);
        }

        return objects[objects.Count - 1];
    }
}
