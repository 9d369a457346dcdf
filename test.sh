#!/usr/bin/env bash
# Installs the Debian packages that the build, the game and the tests need (as root), then builds
# and runs the tests on a virtual display.
set -euo pipefail
cd "$(dirname "$0")"

packages="libfreeimage-dev fonts-dejavu-core ffmpeg libsdl2-2.0-0 libopenal-dev xvfb xauth xdotool"
if ! dpkg -s $packages > /dev/null 2>&1; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q $packages
fi
# The content pipeline looks for ffprobe and ffmpeg under these names to read the .wav files.
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg

# MonoGame starts SDL, OpenGL and OpenAL well only once in a process, so each test runs in a
# process of its own, on a display of its own.
dotnet build tests
passed=0
failed=0
for test in $(dotnet test tests --no-build --list-tests | sed -n 's/^    //p'); do
    if ALSOFT_DRIVERS=null xvfb-run -a -s "-screen 0 1024x768x24" dotnet test tests --no-build --filter "FullyQualifiedName=$test"; then
        passed=$((passed + 1))
    else
        failed=$((failed + 1))
    fi
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
