<?xml version="1.0" encoding="utf-8"?>
<ContainerSet owner="torneTec">
  <Container name="Swc1" uuid="7d3c0f52-1c1e-4c3f-9a41-2b6f3a0c1d01" catalog="Swc1.ctlg" associatedElementPath="" associatedElementUuid="" />
</ContainerSet>
