/*
 * One button per language. A static field tracks the button that shows the check mark, so choosing
 * another button can clear it.
 */
using System;
using UnityEngine;

public class OneLanguageButton : MonoBehaviour
{
    public UI2DSprite checkMark;
    public Language languageToSet;

    /// <summary>
    /// Set only through showChechMark, so it stays null until a button matching the current
    /// language has run Start.
    /// </summary>
    public static OneLanguageButton currentLanguage = null;

    public enum Language
    {
        en,
        ru,
        de,
        es,
        pt,
        it,
        fr,
        ja,
        zh_CN
    }

    private void Start()
    {
        GetComponent<GGButton>().signalOnClick.AddListener(onChooseLanguage);
        // The enum names must match the language codes stored by Translation, for example zh_CN.
        if (Translation.Instance.language.Equals(languageToSet.ToString()))
        {
            showChechMark();
        }
    }

    public void hideChechMark()
    {
        checkMark.gameObject.SetActive(false);
    }

    public void showChechMark()
    {
        checkMark.gameObject.SetActive(true);
        setCurrentThis();
    }

    /// <summary>
    /// The chosen enum name is saved and the language is reset, then the active collection is
    /// reopened with default parameters.
    /// </summary>
    private void onChooseLanguage()
    {
        currentLanguage.hideChechMark();
        showChechMark();
        string lang = languageToSet.ToString();

        Translation.saveLanguage(lang);
        Translation.resetLanguage();

        LevelManager.Instance.openActiveCollection(new ChooseLevelScene.Params());
    }

    private void setCurrentThis()
    {
        currentLanguage = this;
    }
}
