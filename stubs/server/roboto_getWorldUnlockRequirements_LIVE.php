LevelSelect_W1|10
LevelSelect_W2|25
LevelSelect_W3|45
