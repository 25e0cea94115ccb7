/*
данный класс содержит константы (цены товаров), необходимые в коде для определения количества валюты при использовании, 
а также количество выдаваемой валюты для выполнения заданий
 */

public class PriceList {
    // changeCategory
    public const int ChangeCategory = 5;

    public const int Achievement_Tier1_A = 5;
    public const int Achievement_Tier1_B = 15;
    public const int Achievement_Tier1_C = 40;

    public const int Achievement_Tier2_A = 5;
    public const int Achievement_Tier2_B = 30;
    public const int Achievement_Tier2_C = 100;

    public const int CoinsFor1 = 1000;
    public const int CoinsForFriend = 500;
    public const int DailyBonus_Day1 = 2;
    public const int DailyBonus_Day3 = 4;
    public const int DailyBonus_Day5 = 8;
}
