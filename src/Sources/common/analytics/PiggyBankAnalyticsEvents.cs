/*
 * Piggy bank analytics event codes, numbered explicitly from EventStart 0 to BuyOutSuccess 4.
 */
namespace Sources.common.analytics
{
    public enum PiggyBankAnalyticsEvents
    {
        EventStart = 0,
        EnoughCoinsReached = 1,
        BecameFullBank = 2,
        BuyOutPressed = 3,
        BuyOutSuccess = 4
    }
}
