CoinPackSmall|Coin Pack|500 coins|500
CoinPackLarge|Coin Chest|2000 coins|2000
