LaserAmmo|Laser Ammo|Twenty laser shots|25
ShotgunAmmo|Shotgun Ammo|Ten shotgun shells|30
BazookaAmmo|Bazooka Ammo|Five rockets|40
