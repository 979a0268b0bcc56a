<%@ WebHandler Language="C#" Class="MKSerachWebPartDialog.Layouts.MKSerachWebPartDialog.Phonebookhandler" %>
