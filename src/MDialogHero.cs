/*
 * Picks a hero's sprite by emoji key, falling back to defaultImage when the key is null or
 * unknown, or the emoji dictionary is null.
 */
using UnityEngine;

public class MDialogHero : MonoBehaviour {

	public PrefabDictionarySprite emojiImages;
	public Sprite defaultImage;
	public string heroName;

	public Sprite getSpriteForPhrase(SerDialogPhrase phrase) {
		return getSpriteForPhraseByString(phrase.heroEmoji);
	}

	public Sprite getSpriteForPhraseByString(string heroEmoji) {
		if (heroEmoji != null && emojiImages.dictionary!=null && emojiImages.dictionary.ContainsKey(heroEmoji)) {
			return emojiImages.dictionary[heroEmoji];
		}
		return defaultImage;
	}
}
