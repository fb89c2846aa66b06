<?xml version="1.0" encoding="utf-8"?>
<ContainerSet owner="Supplier">
  <Container name="Swc2" uuid="0b9e5e2a-55d4-4a8e-8f7e-6c1f2d9e3b02" catalog="Swc2.ctlg" associatedElementPath="" associatedElementUuid="" />
</ContainerSet>
