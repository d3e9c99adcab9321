/*
 * Styles the level for one biome: Awake may pick one at random, then sets the road texture, the
 * skybox texture, the global biome colour and the active background from it. OnValidate repeats
 * this while editing.
 */
using UnityEngine;

public enum Biome {Forest, Jungle, Desert}

public class SetBiome : MonoBehaviour
{
    public bool _random;
    public Biome _biome;

    public Material _skybox;

    public Material _roadMat;

    public Texture[] _skies;
    public Texture[] _roads;
    
    public GameObject[] _backgrounds;

    public WorldScriptableObject[] _worlds;

    void Awake()
    {
        if(_random)
        {
            _biome = (Biome)Random.Range(0, 3);
        }
        DisplayBiome();
    }

    void OnValidate()
    {
        DisplayBiome();
    }

    [ContextMenu("SetBiome")]
    public void DisplayBiome()
    {
        // The modulo wraps short arrays: Desert (2) with two road textures uses index 0.
        _roadMat.mainTexture = _roads[(int)_biome % _roads.Length];
        _skybox.SetTexture("_Tex", _skies[(int)_biome % _skies.Length]);
        Shader.SetGlobalColor("_BiomeColor", _worlds[(int)_biome % _worlds.Length]._color);

        for(int i = 0; i < _backgrounds.Length; i++)
        {
            _backgrounds[i].SetActive(i == (int)_biome);
        }
    }
}
