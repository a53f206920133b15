<%@ WebService Language="C#" Class="Soldafen.Service.WebService" %>
