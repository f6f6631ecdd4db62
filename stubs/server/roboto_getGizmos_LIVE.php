Magnet|Magnet|Pulls coins toward you|100|1|20|1.5
Shield|Shield|Blocks one hit|120|1|15|2.0
