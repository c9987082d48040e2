#!/usr/bin/env bash
# Installs, as root, what the app needs on this machine (x86 or Arm); safe to run twice.
set -euo pipefail
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y --no-install-recommends \
	xvfb xauth libgl1-mesa-dri libglx-mesa0 libsdl2-2.0-0 libopenal-dev \
	libfreeimage-dev libfreetype-dev fonts-dejavu-core ffmpeg
# The content builder's sound importer runs these names.
ln -sf "$(command -v ffprobe)" /usr/local/bin/mgcb-ffprobe
ln -sf "$(command -v ffmpeg)" /usr/local/bin/mgcb-ffmpeg
