/*
 * Draws a rope with a LineRenderer through the positions of this object's direct children and
 * refreshes it every frame. RopeDisappear detaches the last link's hinge and fades the line out
 * before destroying the rope's GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyRope : MonoBehaviour
{

    public float width = 0.3f;
    public int order = 40;
    LineRenderer lineRend;
    public List<Transform> chains;

    void Start()
    {
        lineRend = GetComponent<LineRenderer>();
        RopeCreat();
    }

    void RopeCreat()
    {
        chains = new List<Transform>();
        // Children are collected once, in hierarchy order, so links added later are not drawn.
        foreach (Transform c in transform)
        {
            chains.Add(c);
        }
        lineRend.sortingOrder = order;
        lineRend.SetWidth(width, width);
        // One vertex per link, so each Update index matches a SetPosition slot.
        lineRend.SetVertexCount(chains.Count);
    }

    void Update()
    {
        for (int i = 0; i < chains.Count; i++)
        {
            lineRend.SetPosition(i, chains[i].position);
        }
    }

    public IEnumerator RopeDisappear()
    {
        // The hinge on the last link holds the rope. Clearing its connected body and disabling it
        // lets the rope drop.
        HingeJoint2D hj = chains[chains.Count - 1].GetComponent<HingeJoint2D>();
        hj.connectedBody = null;
        hj.enabled = false;
        float alpha = 1;
        // Alpha falls by 0.1 every 0.1 s, so the fade takes about ten steps, or about one second.
        while (alpha > 0)
        {
            alpha -= 0.1f;
            lineRend.SetColors(new Color(0.5f, 0.5f, 0.5f, alpha), new Color(0.5f, 0.5f, 0.5f, alpha));
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(lineRend.gameObject);
    }
}
