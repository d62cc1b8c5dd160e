REFS = -r:System.Drawing.dll -r:System.Windows.Forms.dll

Patcher.exe: src/*.cs
	mcs -t:winexe $(REFS) -out:$@ src/*.cs

test:
	mcs $(REFS) -main:Tests -out:Tests.exe src/*.cs tests/Tests.cs
	xvfb-run -a mono Tests.exe

.PHONY: test
