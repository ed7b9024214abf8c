#!/usr/bin/env python3
"""Stand-in for the game (Settings.JavaPath in tests): records its arguments in game-args.txt in
its working folder, one a line, and exits."""
import sys

with open("game-args.txt", "w") as f:
    f.write("\n".join(sys.argv[1:]) + "\n")
