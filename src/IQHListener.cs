/*
 * Listener callbacks matching IOpen4399Listener, except that login success passes an access token
 * string.
 */
using System;

public interface IQHListener
{
    void OnLoginSuccess(String accessToken);
    void OnLoginFail();

    void OnLogoutSuccess();
    void OnLoginUIExist();

    void OnPaySuccess();
    void OnPayFail(string message);
}
