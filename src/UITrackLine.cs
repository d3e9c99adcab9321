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
        float value;
        int playersBehind;
        for (int i = 0; i < _players.Length; i++)
        {
            playersBehind = 0;
            for (int j = 0; j < _players.Length; j++)
            {
                // Positions read 1 at the start and 0 at the finish, so this counts players strictly
                // behind; tied players share a sibling index. The leader gets the last index.
                if (trackPositions[i] < trackPositions[j])
                    playersBehind++;
            }
            // Maps progress 0..1 from the top to the bottom of the line: with height 400, 0.25
            // gives 100.
            value = -trackPositions[i] * _trackLine.rect.height + _trackLine.rect.height * 0.5f;
            _players[i].anchoredPosition = new Vector2(_players[i].anchoredPosition.x, value);
            _players[i].SetSiblingIndex(playersBehind);
        }
    }
}
