<%@ WebHandler Language="C#" Class="Ixlelin.UserPanel.UID02206BHandler" %>
