/*
 * Wires the end-of-game panel's buttons: restart reloads the game scene and the map button loads
 * the RegionalMap level through the shared SceneController instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameEndController : MonoBehaviour
{
  public Button restartButton;
  public Button mapButton;

  private void Awake()
  {
    restartButton.onClick.AddListener(OnRestartButtonClick);
    mapButton.onClick.AddListener(OnMapButtonClick);
  }

  private void Start()
  {
    // Snaps the panel to its anchor point.
    GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
  }

  private void OnRestartButtonClick()
  {
    MonoBehaviorSingleton<SceneController>.Instance.LoadGameScene();
  }

  private void OnMapButtonClick()
  {
    MonoBehaviorSingleton<SceneController>.Instance.LoadLevel("RegionalMap");
  }
}
