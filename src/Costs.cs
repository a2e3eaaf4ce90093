/*
 * Holds inspector-set lists of element collections, and ElementCosts entries pairing an Element
 * with an Amount.
 */
using System.Collections.Generic;
using UnityEngine;

public class Costs : MonoBehaviour {
    
    public List<ElementCollection> costs;
    public List<ElementCosts> elementCosts;
    
}

[System.Serializable]
public class ElementCosts
{
    public Element element;
    public int Amount;
}
