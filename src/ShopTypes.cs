/*
 * Defines the shared types for the shop and character code: enums for characters, currencies,
 * powerups and shop screens, plus plain data classes for store products, characters and powerups
 * as read from text assets. Shop uses the ShopScreen order as an array index, so powerup,
 * character and world are 0, 1 and 2.
 */
using UnityEngine;
using SimpleJSON;
using UnityEngine.Purchasing;

/// <summary>
/// Room picks character-specific animations by these values; only yb, chicken, femaleaviator,
/// butcher and nito have their own branches there, and the rest share the default.
/// </summary>
public enum CharacterType
{
    nito,
    alina,
    baba,
    sas,
    sley,
    heraldine,
    aviarix,
    piplup,
    yb,
    chicken,
    femaleaviator,
    butcher,
    eldiablo,
    hotpants
};

public enum CurrencyType
{
    coins,
    crystal
};

/// <summary>
/// Shop.GetPowerupType turns "PowerupType." names into these values; sparks, freeze and turbo have
/// no text mapping there.
/// </summary>
public enum PowerupType
{
    none,
    sparks,
    freeze,
    turbo,
    any,
    artifact,
    checkpointradiusincrease,
    coins,
    destroyer,
    fuel,
    godmode,
    magnetism,
    nocollisions,
    speedboost,
    timefast,
    timeslow,
    dailybonus
};

public enum ShopScreen
{
    powerup,
    character,
    world
};

/// <summary>
/// The price is kept as display text, while value is an integer.
/// </summary>
public class IAPProduct
{
    public string title = null, description = null, price = null;
    public int value = 0;

    public IAPProduct() { this.title = ""; this.description = ""; this.value = 0; this.price = ""; }
    public IAPProduct(string myTitle, string myDesc, int myValue, string myPrice) { this.title = myTitle; this.description = myDesc; this.value = myValue; this.price = myPrice; }
};

public class ShopCharacter
{
    public string name = null, nameLowerCase = null, description = null;
    public int price;
    public GameObject animatedCharacter;

    public ShopCharacter() { this.name = ""; this.nameLowerCase = ""; this.description = ""; this.price = 0; this.animatedCharacter = null; }
    public ShopCharacter(string myName, string myNameLowerCase, string myDesc, int myPrice, GameObject myAnimatedCharacter) { this.name = myName; this.nameLowerCase = myNameLowerCase; this.description = myDesc; this.price = myPrice; this.animatedCharacter = myAnimatedCharacter; }
};

public class ShopPowerup
{
    public string name = null, description = null;
    public string[] upgradeTexts = null;
    public int[] prices = null;
    public PowerupType powerupType = PowerupType.none;

    public ShopPowerup() { this.name = string.Empty; this.description = string.Empty; this.upgradeTexts = null; this.prices = null; this.powerupType = PowerupType.none; }

    /// <summary>
    /// Copies both arrays element by element, so later changes to the caller's arrays don't reach
    /// this object; null arrays throw at Length. Shop passes six upgrade texts and five prices,
    /// both indexed by level.
    /// </summary>
    public ShopPowerup(string myName, string myDesc, string[] myUpgradeTexts, int[] myPrices, PowerupType myPowerupType)
    {
        this.name = myName;
        this.description = myDesc;

        this.upgradeTexts = new string[myUpgradeTexts.Length];
        for (int i = 0; i < myUpgradeTexts.Length; ++i)
        {
            this.upgradeTexts[i] = myUpgradeTexts[i];
        }

        this.prices = new int[myPrices.Length];
        for (int i = 0; i < myPrices.Length; ++i)
        {
            this.prices[i] = myPrices[i];
        }

        this.powerupType = myPowerupType;
    }
};
