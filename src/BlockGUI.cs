/*
 * Disables clicks across a UI hierarchy by turning off its active BoxCollider2D components, or the
 * UIButton on them. A caller can then re-enable one sub-hierarchy with ignoreLayer and restore
 * everything it recorded with unblockGUI.
 */
using System.Collections.Generic;

using UnityEngine;


public class BlockGUI
{
    private readonly List<BoxCollider2D> colliders = new List<BoxCollider2D>();

    public BlockGUI(GameObject parent)
    {
        blockLayer(parent);
    }

    public void blockLayer(GameObject parent)
    {
        var cols = parent.GetComponentsInChildren<BoxCollider2D>();
        foreach(var col in cols)
        {
            // Only colliders that are active and enabled at block time are recorded, so unblockGUI
            // leaves colliders that were already off still off.
            if(col.isActiveAndEnabled)
            {
                colliders.Add(col);
            }
        }

        setCollidersValue(colliders, false);
    }

    private void setCollidersValue(IEnumerable<BoxCollider2D> list, bool value)
    {
        foreach(var col in list)
        {
            // Skips colliders destroyed since they were recorded.
            if(col != null)
            {
                var button = col.GetComponent<UIButton>();
                if(button != null)
                {
                    button.isEnabled = value;
                }
                else
                {
                    col.enabled = value;
                }
            }
        }
    }

    public void ignoreLayer(GameObject layer)
    {
        var cols = layer.GetComponentsInChildren<BoxCollider2D>();
        setCollidersValue(cols, true);
    }
    
    public void unblockGUI()
    {
        setCollidersValue(colliders, true);
    }
}
