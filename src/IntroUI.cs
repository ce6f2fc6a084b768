/*
 * Handles the main menu. Button handlers load scenes, open sharing or rating through UImanager,
 * switch between the main, list and workshop panels, and quit. Awake publishes the instance as
 * IntroUI.current and applies the stored mute setting to the global volume. Start resets the time
 * scale to 1 and starts both audio sources. Escape returns to the main panel, or quits if the main
 * panel is already showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroUI : MonoBehaviour {

    public GameObject panelList;
    public GameObject panelMain;
    public GameObject panelWorkShop;

    public static IntroUI current;

    int currentShape;

    public AudioSource audio1;
    public AudioSource audio2;

    public void share(){
        UImanager.shareStatic();
    }

    public void rateUs(){
        UImanager.rateUsStatic();
    }

    public void clcSurvival(){
        Application.LoadLevel("Survival");
    }

    public void Workshop(){
        Application.LoadLevel("Workshop");
    }

    public void mainMenu(){
        Application.LoadLevel("intro_fly");
    }

    public void Fly(string level){
        Application.LoadLevel(level);
    }

    public void LastGame(){
        // Resumes the scene name saved under "level". An empty value, or the intro scene itself,
        // falls back to level 1_1.
        if (PlayerPrefs.GetString("level") != string.Empty && PlayerPrefs.GetString("level") != "intro_fly")
        {
            Application.LoadLevel(PlayerPrefs.GetString("level"));
        }
        else {
            Application.LoadLevel("1_1");
        }
    }

    void Start()
    {
        // Landing sets Time.timeScale to 0, and the value persists across scene loads, so it is
        // restored here.
        Time.timeScale = 1f;
        audio1.Play();
        audio2.Play();
    }

    void Awake()
    {
        current = this;
        int music = PlayerPrefs.GetInt("mute");


        // A stored mute value of 1 silences all audio. Any other value, including the default 0,
        // restores full volume.
        if (music == 1)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }

    public void showListPanel()
    {
        panelMain.SetActive(false);
        this.panelList.SetActive(true);
        panelWorkShop.SetActive(false);
    }

    public void showMainPanel()
    {
        panelMain.SetActive(true);
        this.panelList.SetActive(false);
        panelWorkShop.SetActive(false);
    }

    public void showWorkShopPanel()
    {
        panelMain.SetActive(false);
        this.panelList.SetActive(false);
        panelWorkShop.SetActive(true);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (panelMain.activeInHierarchy)
            {
                exit();
            }
            else {
                showMainPanel();
            }
        }

    }

    public void exit()
    {
        Application.Quit();
    }

}
