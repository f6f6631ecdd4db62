Laser|Laser|Fires a fast beam|150
Shotgun|Shotgun|Spreads five shots|300
DoubleLaser|Double Laser|Two beams at once|450
Bazooka|Bazooka|Slow rocket, big blast|600
