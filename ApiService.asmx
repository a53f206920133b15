<%@ WebService Language="C#" Class="Soldafen.Service.ApiService" %>
