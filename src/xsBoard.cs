/*
 * Holds the in-game score, cash, lives and wave number and writes them to UI text. Start seeds
 * cash and lives from the level setup, then refreshes the display. Other code changes values
 * through the add methods and calls updateBoard to show them. A single board is found by tag and
 * cached in a static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class xsBoard : MonoBehaviour {
  [HideInInspector]
  public int _killed = 0;

  [HideInInspector]
  private int _cash = 0;  

  [HideInInspector]
  public int _lives = 0;

  public Text txtKilled;

  public Text txtCash;

  public Text txtWave;

  public Text txtCaption;

  public GameObject livesBar;

  [HideInInspector]
  public string _wave = "0";

  [HideInInspector]
  private int currentWave = 0;

  private xsSetupLevel level;

  private static xsBoard s_cache;

  void Start () {
    if (level == null) {
      level = xsSetupLevel.GetLevel();
    }
    if (level != null) {
      addCash(level.cash);
      addLives(level.lives);
      if (txtCaption != null) {
        string caption = "Mission " + Level.getCurrentLevel();
        txtCaption.text = caption;
      }
      updateWave();
    }
    updateBoard();
  }

  public void updateBoard() {
    string txt = "Score:  " + _killed;
    txtKilled.text = txt;
    txt = "Cash:  " + _cash + " $";
    txtCash.text = txt;
    txtWave.text = _wave;
    if (livesBar != null) {
      livesBar.GetComponent<xsLivesBarManager>().revalidate();
    }
  }

  public int CurrentWave {
    get {
      return currentWave;
    }
    set {
        currentWave = value;
    }
  }

  public void addScore(int score) {
    _killed += score;
  }

  public void addCash(int cash) {
    _cash += cash;
    // Every cash change, including negative ones for purchases, makes the inventory recheck which
    // items are affordable.
    xsInventoryController inventoryController = xsInventoryController.getInventoryController();
    if (inventoryController != null) {
      inventoryController.updateItemsStatus();
    }
  }

  public void addLives(int lives) {
    _lives += lives;
    // Lives never drop below zero: with 2 lives, addLives(-5) leaves 0. Any negative change also
    // flashes the screen, even when lives are already at zero.
    if (_lives < 0) {
      _lives = 0;
    }
    if (lives < 0) {
      xsFlashScreen.flash();
    }
  }

  public int Cash {
    get {
      return _cash;
    }
  }

  public string Wave {
    get {
      return _wave;
    }
    set {
      _wave = value;
    }
  }

  public void updateWave() {
    if (level == null) {
      level = xsSetupLevel.GetLevel();
    }
    if (level != null) {
      // The wave text is the CurrentWave number, and it is written only once a level setup has
      // been found.
      Wave = string.Empty + CurrentWave;
      txtWave.text = _wave;
    }
  }

  public static xsBoard getBoard() {
    // Once found, the cached reference is reused; while no object carries the board tag, every
    // call searches again and returns null.
    if (s_cache == null) {
      GameObject go = GameObject.FindGameObjectWithTag(Tags.BOARD);
      if (go != null) {
        s_cache = go.GetComponent<xsBoard>();
      }
    }
    return s_cache;
  }

}
