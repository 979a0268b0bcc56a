<%@ WebService Language="C#" Class="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.Sampleasmx" %>
