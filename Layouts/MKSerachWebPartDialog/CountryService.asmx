<%@ WebService Language="C#" Class="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.CountryService" %>
