using UnityEngine;

public class UITrackLine : MonoBehaviour
{
    public GameManager _gameManager;
    public RectTransform _trackLine;
    public RectTransform[] _players;

    private void Awake()
    {
        _trackLine = GetComponent<RectTransform>();
    }

    public void UpdateTrackLine(float[] trackPositions)
    {
        float position, value;
        int position2;
        for (int i = 0; i < _players.Length; i++)
        {
            position2 = 0;
            for (int j = 0; j < _players.Length; j++)
            {
                // Counts players strictly ahead; tied players share a sibling index. The leader
                // gets index 0.
                if (trackPositions[i] < trackPositions[j])
                    position2++;
            }
            // Maps progress 0..1 from the top to the bottom of the line: with height 400, 0.25
            // gives 100.
            value = -trackPositions[i] * _trackLine.rect.height + _trackLine.rect.height * 0.5f;
            _players[i].anchoredPosition = new Vector2(_players[i].anchoredPosition.x, value);
            _players[i].SetSiblingIndex(position2);
        }
    }
}
