function get(url, done) {
    fetch(url).then(function (r) { return r.text(); }).then(done);
}

function search(url) {
    get(url + encodeURIComponent(document.getElementById("search").value), function (html) {
        document.getElementById("results").innerHTML = JSON.parse(html);
    });
}

function like(id) {
    var button = document.getElementById("like" + id);
    get("/User/" + button.innerText + "?s=" + id, function (likes) {
        document.getElementById("totallikes" + id).innerText = likes;
        button.innerText = button.innerText == "Like" ? "UnLike" : "Like";
    });
}

function saveComment(id, button) {
    var comment = button.parentNode.querySelector("textarea").value;
    get("/User/Comment?s=" + id + "&comment=" + encodeURIComponent(comment), function (html) {
        button.insertAdjacentHTML("afterend", html);
    });
}

function checkName(input) {
    fetch("/User/CheckName", { method: "POST", body: new URLSearchParams({ name: input.value }) })
        .then(function (r) { return r.json(); })
        .then(function (free) { document.getElementById("namecheck").innerText = free ? "User name is free" : "User name is taken"; });
}
