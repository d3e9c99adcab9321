/*
 * Gives a character one random skin across its two bodies. Start collects the direct children,
 * loads every Material under Resources/Skins/Hamster and Resources/Skins/Dragster, and finds the
 * renderers to recolor, so it has to run before RollColor. RollColor draws one shared index, keeps
 * it in the colorRolled field and passes it to both apply methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChangeSkin : MonoBehaviour
{
    [HideInInspector] public List<GameObject> charactersParts;

    [HideInInspector]public SkinnedMeshRenderer _meshRenderer;
    public Object[] _hamsterMaterials;

    public Object[] _dragsterMaterials;
    [HideInInspector] public MeshRenderer[] dragsterRenderers;

    private int colorRolled;

    void Start()
    {
        foreach (Transform child in transform)
        {
            charactersParts.Add(child.gameObject);
        }
        _hamsterMaterials = Resources.LoadAll("Skins/Hamster", typeof(Material));
        _dragsterMaterials = Resources.LoadAll("Skins/Dragster", typeof(Material));

        _meshRenderer = charactersParts[0].GetComponentInChildren<SkinnedMeshRenderer>();
        dragsterRenderers = charactersParts[1].GetComponentsInChildren<MeshRenderer>();
    }

    public void RollColor()
    {
        // Rolls over the shorter list, so the index is in range for both.
        if(_hamsterMaterials.Length >= _dragsterMaterials.Length)
        {
            // Equal lengths also land here. With 5 hamster and 3 dragster materials the index is 0
            // to 2, because the int Range excludes its upper bound.
            colorRolled = Random.Range(0, _dragsterMaterials.Length);
        }
        else if(_dragsterMaterials.Length > _hamsterMaterials.Length)
        {
            colorRolled = Random.Range(0, _hamsterMaterials.Length);
        }
        

        ChangeColor();
        ChangeDragsterColor();
    }

    public void ChangeColor()
    {
        _meshRenderer.material = (Material)_hamsterMaterials[colorRolled];
    }
    public void ChangeDragsterColor()
    {
        // Starting at 1 leaves the renderer at index 0 with its current material.
        for (int i = 1; i < dragsterRenderers.Length; i++)
        {
            dragsterRenderers[i].material = (Material)_dragsterMaterials[colorRolled];
        }
    }
}
