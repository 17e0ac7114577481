#!/bin/sh
# Stand-in for the model bridge tool's launcher: runs the stand-in program (stubs/MimbStandIn),
# which the README's build command places in ../lib, with the arguments given.
exec dotnet "$(dirname "$0")/../lib/MimbStandIn.dll" "$@"
