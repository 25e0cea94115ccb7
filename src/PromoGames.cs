/*
 * Builds lists of promoted games per display zone from JSON holding "zones" (zone id to game ids)
 * and "games" (game id to game object). Only the four default zones are read. Each game id is
 * parsed once through gamesCache, so a game listed in several zones is preloaded once and shared,
 * and ids that are missing or lack an icon are dropped. Lookups pick a random game per zone or
 * search the custom zone by customId.
 */
using System.Collections.Generic;


public class PromoGames : JSONSupport
{
  public const string ZoneRight = "right";
  public const string ZoneBottom = "bottom";
  public const string ZonePopup = "popup";
  public const string ZoneCustom = "custom";
  private static readonly string[] default_zones = { "right", "bottom", "popup", "custom" };
  private readonly Dictionary<string, List<PromoGame>> zoneGames = new Dictionary<string, List<PromoGame>>();
  private readonly Dictionary<string, PromoGame> gamesCache = new Dictionary<string, PromoGame>();

  public List<PromoGame> getZone(string zone_id)
  {
    // Even a lookup inserts an empty list, and readZone later uses Add. So calling getZone on a
    // default zone before fromJSON makes fromJSON throw for that zone.
    if (!zoneGames.ContainsKey(zone_id))
      zoneGames.Add(zone_id, new List<PromoGame>());
    return zoneGames[zone_id];
  }

  public PromoGame getPromo(string zone_id)
  {
    List<PromoGame> promoGameList = getZone(zone_id);
    return promoGameList.Count == 0 ? null : URandom.getArrayRandomElement(promoGameList);
  }

  public PromoGame getGameByCustomId(string customId)
  {
    List<PromoGame> zone = getZone(ZoneCustom);
    if (zone.Count == 0)
      return null;
    foreach (PromoGame promoGame in zone)
    {
      if (promoGame.customId == customId)
        return promoGame;
    }

    return null;
  }

  public List<PromoGame> getAllPromos() => getZone(ZonePopup);

  private bool isValidGame(PromoGame game)
  {
    // Both icons are required because both are preloaded.
    return game.bigIcon != null && game.smallIcon != null;
  }

  private void preloadImages(PromoGame game)
  {
    WebSprite.preloadImage(game.bigIcon);
    WebSprite.preloadImage(game.smallIcon);
  }

  private PromoGame getGame(string game_id, JSONObject games)
  {
    if (!gamesCache.ContainsKey(game_id))
    {
      if (games.hasKey(game_id))
      {
        JSONObject jsonObject = games.getObject(game_id);
        PromoGame type = JSONObject.read<PromoGame>(jsonObject);
        if (isValidGame(type))
        {
          preloadImages(type);
          gamesCache.Add(game_id, type);
        }
        else
          gamesCache.Add(game_id, null);
      }
      else
        gamesCache.Add(game_id, null);
    }

    return gamesCache[game_id];
  }

  private void readZone(string zone_id, List<string> games_ids, JSONObject games)
  {
    List<PromoGame> promoGameList = new List<PromoGame>();
    foreach (string gamesId in games_ids)
    {
      PromoGame game = getGame(gamesId, games);
      if (game != null)
        promoGameList.Add(game);
    }

    zoneGames.Add(zone_id, promoGameList);
  }

  public override void fromJSON(JSONObject obj)
  {
    JSONObject zones = obj.getObject("zones");
    JSONObject games = obj.getObject("games");
    // Without either object nothing is read and every zone stays empty.
    if (zones == null || games == null)
      return;
    foreach (string defaultZone in default_zones)
    {
      if (zones.hasKey(defaultZone))
      {
        List<string> ids = JSONArray.readString(zones.getArray(defaultZone));
        readZone(defaultZone, ids, games);
      }
    }
  }
}
