/*
 * Holds what outlives a single scene: Awake marks its object with DontDestroyOnLoad, so settings,
 * upgrade levels, lives and coins persist between levels. Coins picked up go into a per-level
 * count through AddCoins and reach monedasTotales only when TransferCoins moves them and zeroes
 * that count. ShowDeathMenu uses the level controller cached by SetLvlContr, so SetLvlContr has to
 * run in the current scene first. ChangeLevel loads the next build index and ReturnMainMenu loads
 * index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Kept across scenes (tagged TotalController): language, difficulty, the five upgrade levels, the
/// lives, the coins, and the scene changes.
/// </summary>
public class GameController : MonoBehaviour {

    public int idioma; // 0 - English, 1 - Español
    public int Dificultad = 1; // 0 - facil, 1 - normal, 2 - dificil

    // Upgrade levels, 1 to 5
    public int punchModifier = 1;
    public int kickModifier = 1;
    public int superPowerModifier = 1;
    public int healthModifier = 1;
    public int superChargeModifier = 1;

    public int vidas = 3;
    public int monedasTotales;

    private int monedasNivel;
    private GameObject LevelController;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public int ReturnpunchModifier()
    {
        return punchModifier;
    }

    public int ReturnkickModifier()
    {
        return kickModifier;
    }

    public int ReturnsuperPowerModifier()
    {
        return superPowerModifier;
    }

    public int ReturnhealthModifier()
    {
        return healthModifier;
    }

    public int ReturnsuperChargeModifier()
    {
        return superChargeModifier;
    }

    public void ResetDificulty()
    {
        Dificultad = 1;
    }

    public void AddCoins(int monedas)
    {
        monedasNivel += monedas;
    }

    public int GetTempCoins()
    {
        return monedasNivel;
    }

    /// <summary>
    /// Moves this level's coins into the total.
    /// </summary>
    public void TransferCoins()
    {
        // With 12 coins in total and 3 from this level, the total becomes 15 and the level count
        // 0. A second call then adds nothing.
        monedasTotales += monedasNivel;
        monedasNivel = 0;
    }

    public int GetLife()
    {
        return vidas;
    }

    public void SetLvlContr()
    {
        LevelController = GameObject.FindGameObjectWithTag("LevelController");
    }

    public void ShowDeathMenu(bool show)
    {
        LevelController.GetComponent<ControlNivel>().DeathMenu.SetActive(show);
    }

    public void ChangeLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void ReturnMainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
