Ammo|10.0
Retry|10.0
Coins|10.0
Invincible|10.0
Magnet|10.0
DoubleCoins|10.0
