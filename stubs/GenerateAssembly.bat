#!/bin/sh
# Stand-in for the Windows command processor, which runs a .bat file. Found on PATH when Localizer starts
# GenerateAssembly.bat in the culture folder, it runs the GenerateAssembly.bat of its working directory:
# backslashes read as slashes, the quoted al.exe run with mono. It exits with al's exit code.
exec sh -c "$(sed -e 's|\\|/|g' -e 's|^\("[^"]*al\.exe"\)|mono \1|' GenerateAssembly.bat)"
