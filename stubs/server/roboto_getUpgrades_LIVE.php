PermanentMagnet|Permanent Magnet|The magnet on every run|800|1
PermanentDoubleCoins|Permanent Double Coins|Every coin counts twice|1000|1
MaxAmmo|Max Ammo|Carry more ammo|200|5
